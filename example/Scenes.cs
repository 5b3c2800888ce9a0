// The host's scenes: built in code with placeholder objects, as a designer would set them in the
// inspector (scenes are not written as files). No game rule lives here.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Scenes are registered as builders by name. Theme1 to Theme3 share one builder, so every
	/// level scene has the same layout, and the loading scene holds only a LoadingHandler.
	/// </summary>
	public static void Register ()
	{
		EngineHost.AddScene ("MenuScene", BuildMenu);
		EngineHost.AddScene ("LoadingScene", () => Obj ("Loading").AddComponent<LoadingHandler> ());
		for (int i = 1; i <= 3; i++)
			EngineHost.AddScene ("Theme" + i, BuildTheme);
	}

	/// <summary>
	/// The object is parented first and then given its active flag. When no parent is given, it
	/// stays at the root.
	/// </summary>
	public static GameObject Obj (string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent)
			go.transform.parent = parent;
		go.SetActive (active);
		return go;
	}

	/// <summary>
	/// Fills the component's empty object fields (all, or the named ones) with new children named
	/// after the fields, under parent or else the component's own object.
	/// </summary>
	public static T Fill<T> (T c, Transform parent = null, params string[] names) where T : Component
	{
		// The walk goes from the component's own class up to, but not including, MonoBehaviour.
		// DeclaredOnly makes each class report only its own fields, private ones included, once
		// each. The component must therefore derive from MonoBehaviour.
		for (Type t = c.GetType (); t != typeof (MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				Type type = f.FieldType;
				// A field is skipped unless it is public or marked SerializeField, is among the
				// names when names are given, holds a UnityEngine.Object type, and is still null.
				// Fields set earlier are therefore kept, and a second Fill over the same fields
				// changes nothing.
				if ((!f.IsPublic && !f.IsDefined (typeof (SerializeField))) || (names.Length > 0 && !names.Contains (f.Name))
					|| !typeof (Object).IsAssignableFrom (type) || (Object)f.GetValue (c) != null)
					continue;
				Object value;
				// A GameObject, Transform or component field gets a new child named after the
				// field; a component field gets that component added to the child. For example, a
				// Text field txt_Title becomes a child "txt_Title" carrying a Text. Any other
				// Object type, such as an AudioClip, is created with its parameterless
				// constructor.
				if (type == typeof (GameObject) || type == typeof (Transform) || typeof (Component).IsAssignableFrom (type)) {
					GameObject child = Obj (f.Name, parent ?? c.transform);
					value = type == typeof (GameObject) ? child : type == typeof (Transform) ? child.transform : child.AddComponent (type);
				}
				else
					value = (Object)Activator.CreateInstance (type);
				value.name = f.Name;
				f.SetValue (c, value);
			}
		return c;
	}

	static T Page<T> (Transform parent, string name) where T : Component
	{
		// A page starts inactive. A MenuPageAnimation takes its title from the page name with
		// "obj_" removed, so "obj_Settings" gives "Settings". Only the title and fade fields are
		// filled; the rest stay null.
		T c = Obj (name, parent, false).AddComponent<T> ();
		if (c is MenuPageAnimation)
			(c as MenuPageAnimation).str_Title = name.Replace ("obj_", "");
		return Fill (c, null, "txt_Title", "Title", "obj_CenterFade");
	}

	public static GameObject Prefab (string name)
	{
		GameObject go = Obj (name);
		EngineHost.MakePrefab (go);
		return go;
	}

	static void BuildMenu ()
	{
		// The SDK object is built only while no MyAdsManager has run Awake. DontDestroyOnLoad
		// keeps it across scene loads, so returning to the menu does not add a second one.
		if (!MyAdsManager.myScript) {
			GameObject sdk = Obj ("SDK");
			sdk.AddComponent<MyAdsManager> ();
			sdk.AddComponent<AdsManager> ();
			sdk.AddComponent<PlayGameServicesHandler> ();
			sdk.AddComponent<SocialButtonEvents> ();
			Object.DontDestroyOnLoad (sdk);
		}
		// The scene holds its SoundsHandler on every load; the game's own Awake removes a later copy.
		SoundsHandler sounds = Fill (Obj ("SoundsHandler").AddComponent<SoundsHandler> ());
		// One placeholder clip is made per eBGSoundSource name, in enum order, with each clip
		// named after its value.
		sounds._BGSounds = Enum.GetNames (typeof (eBGSoundSource)).Select (n => new AudioClip { name = n }).ToArray ();

		MenuHandler menu = Obj ("Canvas").AddComponent<MenuHandler> ();
		Transform canvas = menu.transform;
		menu.obj_Menu = Page<MenuPageAnimation> (canvas, "obj_Menu").gameObject;
		menu.obj_LS = Page<MenuPageAnimation> (canvas, "obj_LS").gameObject;
		menu.obj_CS = Page<MenuPageAnimation> (canvas, "obj_CS").gameObject;
		foreach (string page in new [] { "obj_Settings", "obj_Store", "obj_Shop", "obj_Credits", "obj_FreeCash" })
			typeof (MenuHandler).GetField (page).SetValue (menu, Page<MenuPageAnimation> (canvas, page).gameObject);
		foreach (string popUp in new [] { "obj_Discount", "obj_Rate1", "obj_Rate2" })
			typeof (MenuHandler).GetField (popUp).SetValue (menu, Page<PopUpAnimationHandler> (canvas, popUp).gameObject);
		// Each Fill places the named fields under the page that shows them. The last call puts the
		// shared ones directly under the canvas.
		Fill (menu, menu.obj_Menu.transform, "btn_Rate", "txt_SignIn");
		Fill (menu, menu.obj_LS.transform, "btn_UnlockLevel_LS", "obj_LevelContent");
		Fill (menu, menu.obj_CS.transform, "btn_UpgradeAll_CS");
		Fill (menu, menu.obj_Settings.transform, "_SoundTxt", "_SoundBtn");
		Fill (menu, menu.obj_Store.transform, "btn_UnlockLevel_Store", "btn_UpgradeAll_Store", "btn_UnlockAll");
		Fill (menu, menu.obj_FreeCash.transform, "obj_BtnFB", "obj_BtnTweet", "obj_BtnInsta", "obj_BtnYoutube");
		Fill (menu, menu.obj_Discount.transform, "txt_Discount", "txt_oldPrice", "txt_NewPrice");
		Fill (menu, canvas, "obj_StorePlus", "btn_WatchVideo", "_soundOn", "_soundOff");

		// One tile is made for each level, from 1 to iTotalLevels, under obj_LevelContent, which
		// the Fill above created inside obj_LS. Fill then gives each tile its lock.
		for (int i = 1; i <= StaticVariables.iTotalLevels; i++) {
			LSLevelDetails tile = Obj ("Level" + i, menu.obj_LevelContent).AddComponent<LSLevelDetails> ();
			tile.iLevelNo = i;
			Fill (tile);
		}
		// The car page receives seven models, CarModel1 to CarModel7, as children of its own
		// object, plus a filled obj_Lock.
		CarSelectionHandler cars = Fill (menu.obj_CS.AddComponent<CarSelectionHandler> (), null, "obj_Lock");
		cars.obj_Cars = Enumerable.Range (1, 7).Select (i => Obj ("CarModel" + i, cars.transform)).ToArray ();
		// The store and the shop each get their own StoreHandler, and each fills only the text
		// fields its page shows.
		Fill (menu.obj_Store.AddComponent<StoreHandler> (), null, "txt_UnlockLevels", "txt_UpgradeComplete", "txt_UnlockAll");
		Fill (menu.obj_Shop.AddComponent<StoreHandler> (), null, "txt_Buy1", "txt_Buy2", "txt_Buy3", "txt_Buy4", "txt_Buy5",
			"txt_Coin1", "txt_Coin2", "txt_Coin3", "txt_Coin4", "txt_Coin5", "txt_VideoCoins");
		Fill (Obj ("CoinCounter", canvas).AddComponent<UpdateCoinCount> ());
	}

	static void BuildTheme ()
	{
		GameObject particle = Prefab ("CoinParticle"), fireworks = Prefab ("Fireworks");
		GameObject[] cars = new GameObject[7];
		// Each of the seven car prefabs holds a player Car with a camera pivot, three chain links,
		// and an AI car. Each chain link carries a CharacterJoint and a JointBrokenScript, which
		// the host's "break" command looks for. Only the AI car is flagged isAICar, which is how
		// the host's "trigger" command tells the two apart.
		for (int i = 0; i < cars.Length; i++) {
			cars [i] = Prefab ("Car" + (i + 1));
			GameObject car = Obj ("Car", cars [i].transform);
			car.AddComponent<Rigidbody> ();
			car.AddComponent<CarController> ();
			car.AddComponent<RCC_CarControllerV3> ();
			Obj ("CameraPivot", car.transform).AddComponent<CameraRotationScripts> ();
			for (int j = 1; j <= 3; j++) {
				GameObject link = Obj ("Chain" + j, cars [i].transform);
				link.AddComponent<Rigidbody> ();
				link.AddComponent<CharacterJoint> ();
				link.AddComponent<JointBrokenScript> ();
			}
			GameObject ai = Obj ("CarAI", cars [i].transform);
			ai.AddComponent<Rigidbody> ();
			ai.AddComponent<CarController> ().isAICar = true;
			ai.AddComponent<RCC_CarControllerV3> ();
			ai.AddComponent<RCC_AICarController> ();
		}

		LevelManager manager = Obj ("LevelManager").AddComponent<LevelManager> ();
		manager._Levels = new GameObject[7];
		for (int i = 0; i < manager._Levels.Length; i++) {
			// Level objects start inactive. Fill creates the LevelData fields, including
			// _PlayerPos, which is set half a unit above the level origin.
			LevelData level = Fill (Obj ("Level" + (i + 1), manager.transform, false).AddComponent<LevelData> ());
			level._PlayerPos.localPosition = new Vector3 (0, 0.5f, 0);
			// Each level gets four tagged box triggers at z 20, 40, 60 and 80: two coins, a
			// checkpoint, then the end point. The host's "trigger" command finds them by these
			// tags.
			string[] triggers = { "Coin", "Coin", "CheckPoint", "EndPoint" };
			for (int k = 0; k < triggers.Length; k++) {
				GameObject trigger = Obj (triggers [k], level.transform);
				trigger.tag = triggers [k];
				trigger.transform.localPosition = new Vector3 (0, 0, 20 * (k + 1));
				trigger.AddComponent<BoxCollider> ();
			}
			manager._Levels [i] = level.gameObject;
		}
		// The game manager starts inactive, and the level manager holds it through
		// obj_GameManager.
		GameController game = Obj ("GameManager", null, false).AddComponent<GameController> ();
		game._cars = cars;
		game.obj_CoinParticle = particle;
		manager.obj_GameManager = game.gameObject;

		Obj ("MainCamera").AddComponent<RCC_Camera> ();
		// Fill creates only blastobj, and three blast points are then placed under it.
		EndPointScript end = Fill (Obj ("EndPointBlast").AddComponent<EndPointScript> (), null, "blastobj");
		end._FireWorksPrefab = fireworks;
		for (int i = 1; i <= 3; i++)
			Obj ("BlastPoint" + i, end.blastobj);
		Obj ("ResetScene").AddComponent<RCC_ResetScene> ();

		UIHandler ui = Obj ("Canvas").AddComponent<UIHandler> ();
		// Both result panels start inactive. Fill walks up into PopUpAnimation, so obj_FadeObj is
		// created too, and it then receives a CanvasGroup.
		ui.obj_LF = Fill (Obj ("obj_LF", ui.transform, false).AddComponent<LevelFailAnimation> ()).gameObject;
		ui.obj_LC = Fill (Obj ("obj_LC", ui.transform, false).AddComponent<LevelCompleteAnimation> ()).gameObject;
		foreach (PopUpAnimation panel in new [] { ui.obj_LF.GetComponent<PopUpAnimation> (), ui.obj_LC.GetComponent<PopUpAnimation> () })
			panel.obj_FadeObj.AddComponent<CanvasGroup> ();
		// These panels are plain inactive objects with no components, set by field name through
		// reflection.
		foreach (string panel in new [] { "obj_Pause", "obj_Instruction", "obj_RetriveLevel", "obj_shareGame", "obj_RateGame", "_cointoAddParent" })
			typeof (UIHandler).GetField (panel).SetValue (ui, Obj (panel, ui.transform, false));
		Fill (ui, ui.obj_Pause.transform, "_SoundTxt", "_SoundBtn");
		Fill (ui, ui.obj_RateGame.transform, "_rateDes");
		Fill (ui, ui.obj_shareGame.transform, "_shareDes");
		Fill (ui, ui._cointoAddParent.transform, "_cointoAdd");
		Fill (ui, null, "_soundOn", "_soundOff");
	}
}
