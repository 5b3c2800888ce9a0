using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The LoadingScene's script: loads the scene that the menu or the game left in sSceneToBeLoaded.
/// </summary>
public class LoadingHandler : MonoBehaviour
{
	void Start ()
	{
		SceneManager.LoadScene (StaticVariables.sSceneToBeLoaded);
	}
}
