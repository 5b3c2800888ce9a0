using UnityEngine;

/// <summary>
/// The car page: shows one car model at a time with its lock. Cars are numbered from 1, and
/// strUnlockedCars holds one character per car, '1' for unlocked.
/// </summary>
public class CarSelectionHandler : MonoBehaviour
{
	public	GameObject[]	obj_Cars;
	public	GameObject		obj_Lock;
	private	int				iShownCar	=	1;

	void OnEnable ()
	{
		iShownCar	=	StaticVariables.iSelectedCar;
		SetSelectedCarDetails ();
	}

	public void OnCarChange (int step)
	{
		iShownCar	=	(iShownCar - 1 + step + obj_Cars.Length) % obj_Cars.Length + 1;
		SetSelectedCarDetails ();
	}

	public void SetSelectedCarDetails ()
	{
		for (int i = 0; i < obj_Cars.Length; i++)
			obj_Cars [i].SetActive (i == iShownCar - 1);
		bool isUnlocked		=	StaticVariables.strUnlockedCars [iShownCar - 1] == '1';
		obj_Lock.SetActive (!isUnlocked);
		if (isUnlocked)
			StaticVariables.iSelectedCar	=	iShownCar;
	}
}
