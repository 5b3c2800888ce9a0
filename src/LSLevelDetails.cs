using UnityEngine;

/// <summary>
/// A level tile on the level page: its lock shows while the level is above iUnlockedLevels.
/// </summary>
public class LSLevelDetails : MonoBehaviour
{
	public	int			iLevelNo;
	public	GameObject	obj_Lock;

	// The page opens in state None, when MenuHandler does not refresh the tiles, so each tile
	// refreshes itself as it shows.
	void OnEnable ()
	{
		Visibility ();
	}

	public void Visibility ()
	{
		obj_Lock.SetActive (iLevelNo > StaticVariables.iUnlockedLevels);
	}

	public void OnLevelClick ()
	{
		if (iLevelNo > StaticVariables.iUnlockedLevels)
			return;
		StaticVariables.iSelectedLevel	=	iLevelNo;
		MenuHandler.Instance.OnButtonClick ("Lvls");
	}
}
