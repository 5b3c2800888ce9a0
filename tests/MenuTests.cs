/*
 * Walks the main menu through the host's click, level and car commands and checks the shared game
 * state, which pages are active, sound settings, level locks, car selection and store labels.
 * Every click is followed by a wait of about 2 s so the page transition can finish before the next
 * click. Several tests seed StaticVariables before the first "wait 3" so the menu reads them at
 * start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	static eGAMESTATE State { get { return StaticVariables.mGameState; } }

	[Fact]
	public void PagesOpenFromTheirButtonsAndBackReturns ()
	{
		Run ("wait 3");
		Assert.Equal (eGAMESTATE.Menu, State);
		// Each page sets a state named like itself and activates obj_<page>. GameObject.Find skips
		// inactive objects, so a null obj_Menu means the menu page is hidden.
		foreach (string page in new [] { "Settings", "Store", "Shop" }) {
			Run ("click " + page + "/wait 2");
			Assert.Equal (page, State.ToString ());
			Assert.NotNull (Active ("obj_" + page));
			Assert.Null (Active ("obj_Menu"));
			Run ("click Back/wait 2");
			Assert.Equal (eGAMESTATE.Menu, State);
		}
		// Credits opens from Settings and its Back returns to Settings, not to the menu.
		Run ("click Settings/wait 2/click Credits/wait 2");
		Assert.Equal (eGAMESTATE.Credits, State);
		Run ("click Back/wait 2");
		Assert.Equal (eGAMESTATE.Settings, State);
		Run ("click Back/wait 2/click Play/wait 2");
		Assert.Equal (eGAMESTATE.LevelSelection, State);
		Run ("level 1/wait 2");
		Assert.Equal (eGAMESTATE.CarSelection, State);
		Run ("click FreeCash/wait 2");
		Assert.Equal (eGAMESTATE.FreeCash, State);
		Run ("click Back/wait 2");
		Assert.Equal (eGAMESTATE.CarSelection, State);
		Run ("click Back/wait 2");
		Assert.Equal (eGAMESTATE.LevelSelection, State);
		Run ("click Back/wait 2");
		Assert.Equal (eGAMESTATE.Menu, State);
	}

	[Fact]
	public void NoButtonActsWhileAPageAnimates ()
	{
		// Straight after a click the state is None while the page animates. The Back click sent
		// then is ignored, so Settings opens anyway.
		Run ("wait 3/click Settings");
		Assert.Equal (eGAMESTATE.None, State);
		Run ("click Back/wait 2");
		Assert.Equal (eGAMESTATE.Settings, State);
	}

	[Theory]
	[InlineData ("", eGAMESTATE.Menu)]
	[InlineData ("click Play/wait 2", eGAMESTATE.LevelSelection)]
	[InlineData ("click Settings/wait 2", eGAMESTATE.Settings)]
	[InlineData ("click Store/wait 2", eGAMESTATE.Store)]
	[InlineData ("click Settings/wait 2/click Credits/wait 2", eGAMESTATE.Credits)]
	[InlineData ("click Play/wait 2/level 1/wait 2", eGAMESTATE.CarSelection)]
	public void ShopBackReturnsToThePageItCameFrom (string path, eGAMESTATE page)
	{
		// An empty path makes "wait 3//click Shop", so the host is also handed one empty line.
		Run ("wait 3/" + path + "/click Shop/wait 2");
		Assert.Equal (eGAMESTATE.Shop, State);
		Run ("click Back/wait 2");
		Assert.Equal (page, State);
	}

	[Fact]
	public void SoundButtonFlipsTheSoundAndItsLabel ()
	{
		Run ("wait 3");
		// The music source is found by name and should be playing the Menu clip at volume 0.35.
		AudioSource music = Find<AudioSource> ("_BGSoundsource");
		Assert.Equal ("Menu", music.lastPlayed.name);
		Assert.Equal (0.35f, music.volume, 3);
		Run ("click Settings/wait 2/click Sound");
		Assert.Equal (0, StaticVariables.iSoundStatus);
		Assert.Equal (0f, AudioListener.volume);
		Assert.Equal ("Sound Off", Find<Text> ("_SoundTxt").text);
		Assert.Equal ("_soundOff", Find<Image> ("_SoundBtn").sprite.name);
		Run ("click Sound");
		Assert.Equal (1, StaticVariables.iSoundStatus);
		Assert.Equal (1f, AudioListener.volume);
		Assert.Equal ("Sound On", Find<Text> ("_SoundTxt").text);
		Assert.Equal ("_soundOn", Find<Image> ("_SoundBtn").sprite.name);
		// Sound is left off before entering level 1, and the level's UI and listener volume must
		// keep it off.
		Run ("click Sound/click Back/wait 2/click Play/wait 2/level 1/wait 2/click Play/wait 3");
		Assert.Equal ("Sound Off", UIHandler.Instance._SoundTxt.text);
		Assert.Equal (0f, AudioListener.volume);
	}

	[Fact]
	public void TheMenuScenesSoundsHandlerMetAgainLeavesTheFirstPlaying ()
	{
		Run ("wait 3");
		SoundsHandler first = SoundsHandler.Instance;
		// After a level and Home, a second SoundsHandler may appear in the menu scene, but the
		// first instance stays and only one remains.
		Run ("click Play/wait 2/level 1/wait 2/click Play/wait 3/click Ok/click Pause/click Home/wait 3");
		Assert.Equal ("MenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.Same (first, SoundsHandler.Instance);
		Assert.Single (Object.FindObjectsOfType<SoundsHandler> ());
	}

	[Fact]
	public void LevelPageShowsLocksAndOpensUnlockedLevels ()
	{
		StaticVariables.iUnlockedLevels = 3;
		Run ("wait 3/click Play/wait 2");
		// With 3 unlocked, a tile shows its lock exactly when its number exceeds 3. A locked level
		// 9 keeps the level page, while level 2 selects and opens car selection.
		foreach (LSLevelDetails tile in Object.FindObjectsOfType<LSLevelDetails> ())
			Assert.Equal (tile.iLevelNo > 3, tile.obj_Lock.activeSelf);
		Assert.Equal (20, Object.FindObjectsOfType<LSLevelDetails> ().Length);
		Run ("level 9/wait 2");
		Assert.Equal (eGAMESTATE.LevelSelection, State);
		Run ("level 2/wait 2");
		Assert.Equal (2, StaticVariables.iSelectedLevel);
		Assert.Equal (eGAMESTATE.CarSelection, State);
	}

	[Theory]
	[InlineData (2, 0f)]
	[InlineData (5, -868.4211f)]
	public void LevelStripScrollsToTheNewestUnlocked (int unlocked, float x)
	{
		StaticVariables.iUnlockedLevels = unlocked;
		Run ("wait 3/click Play/wait 2");
		// With 2 unlocked the strip stays at x = 0, and with 5 unlocked it moves to -868.4211,
		// compared to 2 decimals.
		Assert.Equal (x, MenuHandler.Instance.obj_LevelContent.localPosition.x, 2);
	}

	[Fact]
	public void CarArrowsShowCarsAndSelectUnlockedOnes ()
	{
		// Characters '1' at positions 0 and 2 unlock cars 1 and 3. Stepping to locked car 2 shows
		// the lock but keeps car 1 selected.
		StaticVariables.strUnlockedCars = "1010000";
		Run ("wait 3/click Play/wait 2/level 1/wait 2");
		CarSelectionHandler cars = Find<CarSelectionHandler> ();
		Assert.NotNull (Active ("CarModel1"));
		Run ("car next");
		Assert.NotNull (Active ("CarModel2"));
		Assert.Null (Active ("CarModel1"));
		Assert.True (cars.obj_Lock.activeSelf);
		Assert.Equal (1, StaticVariables.iSelectedCar);
		Run ("car next");
		Assert.False (cars.obj_Lock.activeSelf);
		Assert.Equal (3, StaticVariables.iSelectedCar);
		// Three steps back from car 3 go to 2, 1 and then wrap to 7. Car 7 is locked, so the
		// selection falls back to 1.
		Run ("car prev/car prev/car prev");
		Assert.NotNull (Active ("CarModel7"));
		Assert.Equal (1, StaticVariables.iSelectedCar);
	}

	[Theory]
	[InlineData (8, "Theme2")]
	[InlineData (10, "Theme1")]
	[InlineData (18, "Theme3")]
	public void PlayLoadsTheLevelsThemeThroughLoadingScene (int level, string theme)
	{
		StaticVariables.iUnlockedLevels = 20;
		Run ("wait 3/click Play/wait 2/level " + level + "/wait 2/click Play");
		Assert.Equal ("LoadingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Run ("wait 0.1");
		Assert.Equal (theme, UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
	}

	[Fact]
	public void StoreLabelsAndCoinCounter ()
	{
		Run ("wait 3");
		Assert.Equal ("100", Find<Text> ("_CoinText").text);
		Run ("click Store/wait 2");
		foreach (string label in new [] { "txt_UnlockLevels", "txt_UpgradeComplete", "txt_UnlockAll" })
			Assert.Equal ("Buy", Find<Text> (label).text);
		Run ("click Shop/wait 2");
		string[] coins = { "5000", "12500", "35000", "65000", "110500" };
		for (int i = 1; i <= 5; i++) {
			Assert.Equal ("Buy", Find<Text> ("txt_Buy" + i).text);
			Assert.Equal (coins [i - 1], Find<Text> ("txt_Coin" + i).text);
		}
		Assert.Equal ("1000", Find<Text> ("txt_VideoCoins").text);
		// The coin label shows the starting 100, then follows a direct change to 250 within 0.1 s.
		StaticVariables.iTotalCoins = 250;
		Run ("wait 0.1");
		Assert.Equal ("250", Find<Text> ("_CoinText").text);
	}
}
