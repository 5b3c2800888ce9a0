/*
 * Plays levels end to end through the host, from the menu into a theme scene. The tests drive the
 * cars with gas, brake, trigger and break commands, then read the game state, panels, coin totals,
 * unlocks and AI speed. Exact waits bracket each delayed panel: the panel must be absent just
 * before the expected time and present just after. Play and the Car and Bodies helpers share the
 * setup, with Play stopping while the instruction panel is open.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : GameTest
{
	static eGAMESTATE State { get { return StaticVariables.mGameState; } }

	/// <summary>From the menu to the level, as a player would; the first time, up to the instruction panel.</summary>
	void Play (int level)
	{
		// Unlocks at least the requested level so its tile is clickable. Lower existing unlocks
		// are never reduced.
		StaticVariables.iUnlockedLevels = System.Math.Max (level, StaticVariables.iUnlockedLevels);
		Run ("wait 3/click Play/wait 2/level " + level + "/wait 2/click Play/wait 1");
	}

	static CarController Car (bool ai)
	{
		// First throws if no car matches, so this helper needs a level already loaded.
		return Object.FindObjectsOfType<CarController> ().First (c => c.isAICar == ai);
	}

	static IEnumerable<Rigidbody> Bodies ()
	{
		return Object.FindObjectsOfType<CarController> ().SelectMany (c => c.GetComponentsInChildren<Rigidbody> ());
	}

	[Fact]
	public void LevelStartSpawnsTheSelectedCarAtTheLevelsStart ()
	{
		StaticVariables.strUnlockedCars = "1111111";
		StaticVariables.iSelectedCar = 3;
		StaticVariables.iUnlockedLevels = 8;
		Run ("wait 3/click Play/wait 2/level 8/wait 2/click Play/wait 0.1");
		Assert.Equal ("Theme2", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		// Level 8 activates only entry 2 of the seven level objects in Theme2. Car 3 spawns at
		// that level's player position and the camera follows it.
		Assert.Equal (new [] { 2 }, Enumerable.Range (0, 7).Where (i => LevelManager.Instance._Levels [i].activeSelf));
		GameObject car = GameObject.Find ("Car3(Clone)");
		Assert.Equal (LevelManager.Instance._Levels [2].GetComponent<LevelData> ()._PlayerPos.position, car.transform.position);
		Assert.Same (car.GetComponentInChildren<CameraRotationScripts> ().transform, Find<RCC_Camera> ().playerCar);
		CharacterJoint[] chain = car.GetComponentsInChildren<CharacterJoint> ();
		Assert.Equal (3, chain.Length);
		// The three chain joints start unbreakable. About 1.1 s after Play they take a break force
		// of 100000, once the instruction panel has appeared.
		Assert.All (chain, j => Assert.Equal (Mathf.Infinity, j.breakForce));
		Run ("wait 0.6");
		Assert.Equal (eGAMESTATE.GamePlay, State);
		Run ("wait 0.2");
		Assert.Equal (eGAMESTATE.Instruction, State);
		Assert.NotNull (Active ("obj_Instruction"));
		Run ("wait 0.2");
		Assert.All (chain, j => Assert.Equal (100000f, j.breakForce));
		Run ("click Ok");
		Assert.Equal (eGAMESTATE.GamePlay, State);
		Assert.Null (Active ("obj_Instruction"));
		// A retry plays the level again without the instruction panel, which shows only the first
		// time.
		Run ("click Pause/click Retry/wait 3/click Play/wait 2");
		Assert.Equal (eGAMESTATE.GamePlay, State);
		Assert.Null (Active ("obj_Instruction"));
	}

	[Fact]
	public void PauseFreezesTheCarsAndResumeFreesThem ()
	{
		Play (1);
		Run ("click Ok/click Pause");
		Assert.Equal (eGAMESTATE.Pause, State);
		Assert.NotNull (Active ("obj_Pause"));
		// Pause makes every car body kinematic, and Resume clears the flag again.
		Assert.All (Object.FindObjectsOfType<CarController> (), c => Assert.True (c.GetComponent<Rigidbody> ().isKinematic));
		Run ("click Sound");
		Assert.Equal ("Sound Off", Find<Text> ("_SoundTxt").text);
		Assert.Equal (0f, AudioListener.volume);
		Run ("click Resume");
		Assert.Equal (eGAMESTATE.GamePlay, State);
		Assert.Null (Active ("obj_Pause"));
		Assert.All (Object.FindObjectsOfType<CarController> (), c => Assert.False (c.GetComponent<Rigidbody> ().isKinematic));
	}

	[Theory]
	[InlineData ("click Pause/click Retry", eGAMESTATE.CarSelection)]
	[InlineData ("click Pause/click Home", eGAMESTATE.Menu)]
	[InlineData ("trigger EndPoint/wait 3/click Next", eGAMESTATE.LevelSelection)]
	public void LeavingTheLevelOpensItsMenuPage (string lines, eGAMESTATE page)
	{
		Play (1);
		Run ("click Ok/" + lines);
		Assert.Equal ("LoadingScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Run ("wait 3");
		Assert.Equal ("MenuScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.Equal (page, State);
	}

	[Fact]
	public void CoinGivesAnExtraRewardOnce ()
	{
		Play (1);
		Run ("click Ok/trigger Coin");
		int reward = UIHandler.Instance.iTotalExtraRewards;
		// Each coin adds a random 50 to 149 shown as "+reward". One coin collider of level 1
		// remains, and the popup parent closes between 1.9 and 2.1 s.
		Assert.InRange (reward, 50, 149);
		Assert.Equal ("+" + reward, Find<Text> ("_cointoAdd").text);
		Assert.NotNull (Active ("CoinParticle(Clone)"));
		Assert.Single (Object.FindObjectsOfType<Collider> (), c => c.CompareTag ("Coin"));
		Run ("wait 1.9");
		Assert.NotNull (Active ("_cointoAddParent"));
		Run ("wait 0.2");
		Assert.Null (Active ("_cointoAddParent"));
		Run ("trigger Coin");
		Assert.InRange (UIHandler.Instance.iTotalExtraRewards - reward, 50, 149);
		// With both coins taken, the host reports there is nothing left to trigger.
		Assert.Contains ("no active Coin ahead", Run ("trigger Coin"));
	}

	[Fact]
	public void ChainBreakWithNoCheckpointOpensTheFailPanel ()
	{
		Play (1);
		string output = Run ("click Ok/break");
		// A break without a checkpoint sets the state to None, drags every car body at 1 and takes
		// control from the player. The fail panel appears between 1.4 and 1.6 s and the LevelFail
		// state by 2.4 s, with coins still at 100.
		Assert.Equal (eGAMESTATE.None, State);
		Assert.All (Bodies (), b => Assert.Equal (1f, b.drag));
		Assert.False (Car (false).GetComponent<RCC_CarControllerV3> ().canControl);
		Run ("wait 1.4");
		Assert.Null (Active ("obj_LF"));
		Run ("wait 0.2");
		Assert.NotNull (Active ("obj_LF"));
		Run ("wait 0.8");
		Assert.Equal (eGAMESTATE.LevelFail, State);
		Assert.Equal (100, StaticVariables.iTotalCoins);
		Assert.Contains ("SDK: more games", Run ("click MG"));
		Assert.Contains ("SDK: video watched: Coins", Run ("click Free500"));
		Run ("click Retry/wait 3");
		Assert.Equal (eGAMESTATE.CarSelection, State);
	}

	[Fact]
	public void PastACheckpointResumeRespawnsTheCarsThere ()
	{
		Play (1);
		Run ("click Ok/trigger CheckPoint");
		GameObject oldCar = GameObject.Find ("Car1(Clone)");
		// The AI waypoint is set to 4 before the break so the test can show the respawn keeps it.
		Car (true).GetComponent<RCC_AICarController> ().currentWaypoint = 4;
		Vector3 checkPoint = Find<BoxCollider> ("CheckPoint").transform.position;
		// Past a checkpoint, the retrieve panel appears between 0.9 and 1.1 s, with every car
		// frozen.
		Run ("break/wait 0.9");
		Assert.Null (Active ("obj_RetriveLevel"));
		Run ("wait 0.2");
		Assert.Equal (eGAMESTATE.RetriveLevel, State);
		Assert.NotNull (Active ("obj_RetriveLevel"));
		Assert.All (Object.FindObjectsOfType<CarController> (), c => Assert.True (c.GetComponent<Rigidbody> ().isKinematic));
		Assert.Contains ("SDK: video watched: WatchToResume", Run ("click Resume"));
		Run ("wait 0.4");
		// 0.4 s after the resume video, the old car is destroyed and a new one stands 1 unit above
		// the checkpoint.
		Assert.False (oldCar);
		GameObject car = GameObject.Find ("Car1(Clone)");
		Assert.Equal (checkPoint + Vector3.up, car.transform.position);
		Assert.Equal (4, Car (true).GetComponent<RCC_AICarController> ().currentWaypoint);
		Assert.Equal (eGAMESTATE.GamePlay, State);
		Assert.Null (Active ("obj_RetriveLevel"));
	}

	[Fact]
	public void PastACheckpointCancelOpensTheFailPanel ()
	{
		Play (1);
		// Cancelling the retrieve panel leads to the fail panel and, 1 s later, to the LevelFail
		// state.
		Run ("click Ok/trigger CheckPoint/break/wait 1.1/click Cancel");
		Assert.Null (Active ("obj_RetriveLevel"));
		Assert.NotNull (Active ("obj_LF"));
		Run ("wait 1");
		Assert.Equal (eGAMESTATE.LevelFail, State);
	}

	[Fact]
	public void LevelCompleteCreditsTheRewardAndUnlocksTheNextLevel ()
	{
		Play (1);
		// Two coins then the end point give three Fireworks clones, a camera iTween and
		// uncontrollable cars within 0.3 s.
		string output = Run ("click Ok/gas/trigger Coin/trigger Coin/trigger EndPoint/wait 0.3");
		int reward = UIHandler.Instance.iTotalExtraRewards;
		Assert.Equal (3, Object.FindObjectsOfType<Transform> ().Count (t => t.name == "Fireworks(Clone)"));
		Assert.NotNull (Find<CameraRotationScripts> ().GetComponent<iTween> ());
		Assert.All (Object.FindObjectsOfType<RCC_CarControllerV3> (), c => Assert.False (c.canControl));
		Assert.All (Bodies (), b => Assert.Equal (1f, b.drag));
		Run ("wait 1.1");
		Assert.Null (Active ("obj_LC"));
		Run ("wait 0.2");
		Assert.NotNull (Active ("obj_LC"));
		// Between 1.4 and 1.6 s the complete panel credits the reward and unlocks level 2. For
		// example, a reward of 120 makes 220 coins.
		Assert.Equal (100 + reward, StaticVariables.iTotalCoins);
		Assert.Equal ("" + reward, Find<Text> ("txt_Rewards").text);
		Assert.Equal (2, StaticVariables.iUnlockedLevels);
		Run ("wait 0.8");
		Assert.Equal (eGAMESTATE.LevelComplete, State);
		Assert.Equal (0, Object.FindObjectsOfType<Transform> ().Count (t => t.name == "Fireworks(Clone)"));
		output = Run ("click 2X");
		// 2X adds the reward once more, for example 120 more to reach 340, and shows the doubled
		// amount.
		Assert.Equal (100 + 2 * reward, StaticVariables.iTotalCoins);
		Assert.Equal ("" + 2 * reward, Find<Text> ("txt_Rewards").text);
		Assert.Contains ("SDK: toast: Congratulations! Rewards are doubled Successfully!", output);
	}

	[Fact]
	public void CompletingAnOlderLevelUnlocksNothing ()
	{
		StaticVariables.iUnlockedLevels = 3;
		Play (1);
		Run ("click Ok/trigger EndPoint/wait 3");
		Assert.Equal (eGAMESTATE.LevelComplete, State);
		// Finishing level 1 with 3 unlocked leaves the count at 3.
		Assert.Equal (3, StaticVariables.iUnlockedLevels);
	}

	[Theory]
	[InlineData (3, "obj_RateGame", "Rate")]
	[InlineData (3, "obj_RateGame", "RateClose")]
	[InlineData (5, "obj_shareGame", "ShareDesigned")]
	[InlineData (5, "obj_shareGame", "ShareClose")]
	public void RateAndSharePromptsOpenOnTheirLevels (int level, string prompt, string button)
	{
		Play (level);
		// Level 3 brings the rate prompt and level 5 the share prompt, between 5.4 and 5.6 s after
		// the end point, and never both. Only Rate sets IsRated and only ShareDesigned sets
		// IsShared.
		Run ("click Ok/trigger EndPoint/wait 5.4");
		Assert.Null (Active (prompt));
		Run ("wait 0.2");
		Assert.NotNull (Active (prompt));
		Assert.Null (Active (prompt == "obj_RateGame" ? "obj_shareGame" : "obj_RateGame"));
		string message = level == 3 ? AdsManager.Instance.rateMessage : AdsManager.Instance.shareMessage;
		Assert.Equal (message, Active (prompt).GetComponentInChildren<Text> ().text);
		Run ("click " + button + "/wait 0.6");
		Assert.Null (Active (prompt));
		Assert.Equal (button == "Rate", AdsManager.Instance.IsRated);
		Assert.Equal (button == "ShareDesigned", AdsManager.Instance.IsShared);
	}

	[Fact]
	public void OnTheFirstLevelsTheAiCarFollowsThePedals ()
	{
		Play (1);
		RCC_AICarController ai = Find<RCC_AICarController> ();
		// On level 1 the AI speed is 0 until gas, 25 on gas, and 5 to 24 one second after release.
		// Brake puts the AI in its brake zone.
		Assert.Equal (0f, ai.maximumSpeed);
		Run ("click Ok/gas/wait 0.1");
		Assert.Equal (25f, ai.maximumSpeed);
		Run ("release/wait 1");
		Assert.InRange (ai.maximumSpeed, 5f, 24f);
		Assert.False (ai.inBrakeZone);
		Run ("brake/wait 0.1");
		Assert.True (ai.inBrakeZone);
	}

	[Fact]
	public void LaterTheAiCarStartsAt15AfterGasAndRisesStepByStepTo30 ()
	{
		Play (4);
		RCC_AICarController ai = Find<RCC_AICarController> ();
		Run ("click Ok/wait 5");
		// On level 4 the AI stays at 0 for 5 s without gas and starts at 15 once gas is pressed.
		Assert.Equal (0f, ai.maximumSpeed);
		Run ("gas/wait 0.1");
		Assert.Equal (15f, ai.maximumSpeed);
		List<float> steps = new List<float> { 15 };
		List<float> times = new List<float> ();
		// Samples every 0.1 s for 50 s and records each change and its time. For example, 15, 18,
		// 22, 25, 29, 30 passes, with steps of 3 or 4 and a last step capped at 30, each 4.9 to
		// 8.1 s apart.
		for (int i = 0; i < 500; i++) {
			Run ("wait 0.1");
			if (ai.maximumSpeed != steps.Last ()) {
				steps.Add (ai.maximumSpeed);
				times.Add (Time.time);
			}
		}
		Assert.Equal (30f, steps.Last ());
		for (int i = 1; i < steps.Count; i++)
			Assert.True (steps [i] == 30 || steps [i] - steps [i - 1] == 3 || steps [i] - steps [i - 1] == 4, string.Join (" ", steps));
		for (int i = 1; i < times.Count; i++)
			Assert.InRange (times [i] - times [i - 1], 4.9f, 8.1f);
	}
}
