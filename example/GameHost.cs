// The host: plays the engine's part. It builds the scenes, loads the first one, and turns each
// typed line into what a player, the physics or the editor would do. No game rule lives here.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class GameHost
{
	public GameHost ()
	{
		// Resetting the engine host comes first, so each GameHost starts by rebuilding scene
		// registration and loading the menu.
		EngineHost.Reset ();
		// The scenes have to be registered before the load below, which finds MenuScene by the
		// name given to AddScene.
		Scenes.Register ();
		SceneManager.LoadScene ("MenuScene");
		// A frame end follows the load, so the menu scene's first frame is finished before the
		// first typed line runs.
		EngineHost.EndOfFrame ();
	}

	/// <summary>Runs one line; a line it can't run prints why.</summary>
	public void Run (string line)
	{
		// Everything after the first '#' is dropped, and runs of spaces or tabs separate words;
		// for example "click Play  # start" gives the words "click" and "Play". A blank or
		// comment-only line returns before the frame end below, so it does not advance time.
		string[] words = line.Split ('#') [0].Split (new [] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		try {
			// Command returns null on success or a message saying why the line could not run.
			string error = Command (words [0], words.Skip (1).ToArray ());
			if (error != null)
				Console.WriteLine ("? " + error);
		}
		catch (Exception e) {
			// An exception thrown by game code is printed with its type and message instead of
			// ending the input loop in Main.
			Console.WriteLine ("? " + words [0] + " failed: " + e.GetType ().Name + ": " + e.Message);
		}
		// Each line that reached Command ends with a frame end, even when it failed or threw.
		EngineHost.EndOfFrame ();
	}

	static string Command (string verb, string[] args)
	{
		float number = 0;
		// The first argument is parsed once, in the invariant culture, so "0.5" reads the same on
		// every locale. Without a parsable first argument, hasNumber is false and number stays 0.
		bool hasNumber = args.Length > 0 && float.TryParse (args [0], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (verb) {
		case "click":
			if (args.Length != 1)
				return "usage: click NAME";
			MenuHandler menu = Object.FindObjectOfType<MenuHandler> ();
			UIHandler ui = Object.FindObjectOfType<UIHandler> ();
			// The menu scene holds a MenuHandler and the theme scenes a UIHandler, so at most one
			// of the two branches applies.
			if (menu)
				menu.OnButtonClick (args [0]);
			else if (ui)
				ui.OnButtonClick (args [0]);
			else
				return "no buttons in this scene";
			return null;
		case "level":
			// The tile must have exactly the given number, and the argument is cast down; "level
			// 2.7" selects tile 2. With no number, nothing matches and the message repeats the
			// arguments.
			LSLevelDetails tile = Object.FindObjectsOfType<LSLevelDetails> ().FirstOrDefault (t => hasNumber && t.iLevelNo == (int)number);
			if (!tile)
				return "no level tile " + string.Join (" ", args) + " on screen";
			tile.OnLevelClick ();
			return null;
		case "car":
			CarSelectionHandler cars = Object.FindObjectOfType<CarSelectionHandler> ();
			if (!cars)
				return "the car page is not open";
			if (args.Length != 1 || (args [0] != "next" && args [0] != "prev"))
				return "usage: car next|prev";
			// "next" steps +1 and "prev" steps -1; CarSelectionHandler wraps the result around the
			// number of car models.
			cars.OnCarChange (args [0] == "next" ? 1 : -1);
			return null;
		case "wait":
			if (!hasNumber || number < 0)
				return "usage: wait SECONDS";
			EngineHost.Wait (number);
			return null;
		case "gas":
		case "brake":
		case "release":
			// "gas" sets moving and clears braking, "brake" does the reverse, and "release" clears
			// both. Only "gas" starts the AI, and nothing here stops it again.
			StaticVariables.b_IsMove = verb == "gas";
			StaticVariables.b_IsBreak = verb == "brake";
			if (verb == "gas")
				StaticVariables.isStartAI = true;
			return null;
		case "trigger":
			CarController player = Object.FindObjectsOfType<CarController> ().FirstOrDefault (c => !c.isAICar);
			// The tag test sits inside the predicate, so "trigger" with no tag or with two words
			// finds no target. "trigger Coin" picks the first enabled collider tagged Coin.
			Collider target = Object.FindObjectsOfType<Collider> ().FirstOrDefault (c => c.enabled && args.Length == 1 && c.CompareTag (args [0]));
			if (!player || !target)
				return !player ? "no player car" : "no active " + string.Join (" ", args) + " ahead";
			// The player car receives OnTriggerEnter with the found collider, as if it had driven
			// into that collider.
			player.SendMessage ("OnTriggerEnter", target);
			return null;
		case "break":
			// Joints under a JointBrokenScript are tried first. A JointBreak joint counts only
			// when its breakForce is finite, because an infinite break force means the joint never
			// breaks.
			Joint joint = Object.FindObjectsOfType<JointBrokenScript> ().Select (j => j.GetComponent<Joint> ()).FirstOrDefault (j => j)
				?? Object.FindObjectsOfType<JointBreak> ().Select (j => j.GetComponent<Joint> ()).FirstOrDefault (j => j && j.breakForce < Mathf.Infinity);
			if (!joint)
				return "no joint to break";
			// The break force is passed as the force, and then the joint is destroyed, as Unity
			// does after OnJointBreak.
			joint.SendMessage ("OnJointBreak", joint.breakForce);
			Object.Destroy (joint);
			return null;
		case "key":
			KeyCode key;
			// Enum.TryParse without ignoreCase is case-sensitive, so "key R" parses and "key r"
			// does not.
			if (args.Length != 1 || !Enum.TryParse (args [0], out key))
				return "usage: key R";
			EngineHost.ReleaseKey (key);
			EngineHost.Wait (EngineHost.FrameTime);
			return null;
		case "bridge":
			// The distance must be positive. The words "half" and "breakable" may appear anywhere
			// after it, for example "bridge 12 breakable half".
			if (!hasNumber || number <= 0)
				return "usage: bridge DISTANCE [half] [breakable]";
			Bridge (number, args.Contains ("half"), args.Contains ("breakable"));
			return null;
		case "show":
			Console.Write (Screen ());
			return null;
		}
		return "unknown command " + verb;
	}

	// The editor's part: a designer sets up a BridgeCreation between two bodies and presses its
	// buttons, then enters play mode.
	static void Bridge (float distance, bool half, bool breakable)
	{
		// Play mode is off while the editor buttons run, and the finally block turns it back on
		// even if one of them throws.
		EngineHost.SetPlaying (false);
		// The rope gets an Armature holding seven nested bones, Bone0 to Bone6, each a child of
		// the one before it.
		GameObject rope = Scenes.Prefab ("Rope"), bone = Scenes.Obj ("Armature", rope.transform);
		for (int i = 0; i < 7; i++)
			bone = Scenes.Obj ("Bone" + i, bone.transform);
		GameObject board = Scenes.Prefab ("Board");
		board.AddComponent<Rigidbody> ();
		BridgeCreation bridge = Scenes.Obj ("Bridge").AddComponent<BridgeCreation> ();
		bridge.Rope = rope;
		bridge.Board = board;
		bridge.Log = Scenes.Prefab ("Log");
		bridge.Knot = Scenes.Prefab ("Knot");
		bridge.Knot_flat = Scenes.Prefab ("KnotFlat");
		bridge.ParticleEffect = Scenes.Prefab ("RopeParticle");
		bridge.SecondRigidbody = Scenes.Obj ("SecondBody").AddComponent<Rigidbody> ();
		bridge.FirstRigidbody = Scenes.Obj ("FirstBody").AddComponent<Rigidbody> ();
		// SecondBody stays at the origin, and FirstBody is placed the given distance along z.
		bridge.FirstRigidbody.transform.position = new Vector3 (0, 0, distance);
		bridge.Half = half;
		bridge.Breakable = breakable;
		try {
			bridge.UpdateBoundingBox ();
			bridge.UpdateBoundingBox ();
			bridge.CreateBridge ();
			bridge.SetCollisionMatrix (LayerMask.NameToLayer ("Bridge_Base"), LayerMask.NameToLayer ("Bridge_Extention"));
			bridge.SetSolverIterationCount ();
			bridge.SelectAllBones ();
		}
		finally {
			EngineHost.SetPlaying (true);
		}
		// After play mode resumes, one frame time passes before the command returns.
		EngineHost.Wait (EngineHost.FrameTime);
	}

	/// <summary>The screen: a state line, then the active objects as an indented tree.</summary>
	public static string Screen ()
	{
		StringBuilder sb = new StringBuilder ();
		sb.AppendFormat ("scene={0} state={1} coins={2} unlocked={3} level={4} car={5} sound={6}", SceneManager.GetActiveScene ().name,
			StaticVariables.mGameState, StaticVariables.iTotalCoins, StaticVariables.iUnlockedLevels, StaticVariables.iSelectedLevel,
			StaticVariables.iSelectedCar, StaticVariables.iSoundStatus);
		RCC_AICarController ai = Object.FindObjectOfType<RCC_AICarController> ();
		// The AI's top speed is shown only in a scene that has an RCC_AICarController, with at
		// most two decimals and in the invariant culture.
		if (ai)
			sb.Append (" ai=" + ai.maximumSpeed.ToString ("0.##", CultureInfo.InvariantCulture));
		sb.AppendLine ();
		foreach (GameObject root in SceneManager.GetActiveScene ().GetRootGameObjects ())
			Tree (sb, root, 0);
		return sb.ToString ();
	}

	static void Tree (StringBuilder sb, GameObject go, int depth)
	{
		// An inactive object hides its whole subtree, and nothing below depth 4 is printed, so at
		// most five levels appear.
		if (!go.activeSelf || depth > 4)
			return;
		// Each level of depth indents by two spaces, and a Text component adds its quoted text
		// after the name.
		sb.Append (new string (' ', 2 * depth) + go.name);
		Text text = go.GetComponent<Text> ();
		if (text)
			sb.Append (" \"" + text.text + "\"");
		BridgeCreation bridge = go.GetComponent<BridgeCreation> ();
		if (bridge)
			sb.AppendFormat (CultureInfo.InvariantCulture, " NumberOfRopes={0} offset={1} h0={2} h1={3} h2={4} h3={5}", bridge.NumberOfRopes,
				bridge.offset, bridge.h0_Broken, bridge.h1_Broken, bridge.h2_Broken, bridge.h3_Broken);
		sb.AppendLine ();
		foreach (Transform child in go.transform)
			Tree (sb, child.gameObject, depth + 1);
	}
}
