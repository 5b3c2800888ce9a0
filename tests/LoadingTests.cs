/*
 * Sets the scene to be loaded, opens LoadingScene, and checks it stays one frame before switching
 * to Theme2, build index 3.
 */
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingTests : GameTest
{
	[Fact]
	public void LoadingSceneLoadsTheSceneToBeLoaded ()
	{
		StaticVariables.sSceneToBeLoaded = "Theme2";
		SceneManager.LoadScene ("LoadingScene");
		Run ("wait 0.02");
		Assert.Equal ("LoadingScene", SceneManager.GetActiveScene ().name);
		Run ("wait 0.02");
		Assert.Equal ("Theme2", SceneManager.GetActiveScene ().name);
		Assert.Equal (3, SceneManager.GetActiveScene ().buildIndex);
	}
}
