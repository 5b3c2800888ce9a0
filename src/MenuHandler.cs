/*
 * Runs the main menu scene: it shows one page or popup at a time and sends each button press to
 * the right action based on the shared game state. OnButtonClick reads StaticVariables.mGameState
 * and, for a page change, sets the state to None, starts the current page's close coroutine and
 * starts the next page's show coroutine after a short delay. While the state is None, clicks match
 * no case and do nothing. Store actions, video ads and sign-in go through
 * ExternalInterfaceHandler, and its callbacks update the static totals and then hide buttons for
 * anything already owned.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuHandler : MonoBehaviour {

	/// <summary>
	/// Set at the end of Awake and cleared in OnDisable; OnEnable sets it back only when it is
	/// null, so other code sees null while this component is disabled.
	/// </summary>
	public static	MenuHandler	Instance;

	public	GameObject	obj_Menu, obj_LS, obj_CS, obj_Settings, obj_Store, obj_Shop, obj_Credits, obj_DailyBous, obj_FirstTimeBonus,
						obj_FreeCash, obj_Discount, obj_Rate1, obj_Rate2, obj_StorePlus;
	public	GameObject btn_UnlockLevel_LS, btn_UnlockLevel_Store, btn_UpgradeAll_CS, btn_UpgradeAll_Store, btn_UnlockAll,
						btn_WatchVideo, btn_Rate;

	public	Transform	obj_LevelContent;

	public	Text		txt_SignIn;
	public	Text		_SoundTxt;
	public	Image		_SoundBtn;
	public	Sprite		_soundOn, _soundOff;

	[Header ("SOCIAL")]
	public	GameObject	obj_BtnFB;
	public	GameObject	obj_BtnTweet, obj_BtnInsta, obj_BtnYoutube;
	/// <summary>
	/// Records which page opened the Shop; the Shop's Back button reads it to choose which page to
	/// reopen. It is written only just before a Shop page is shown.
	/// </summary>
	private	eGAMESTATE	mPrevState;
	public	Text		txt_Discount, txt_oldPrice, txt_NewPrice;
	[HideInInspector]
	public	bool		isShowDiscount	=	true;

	void Awake ()
	{
		// The stored status is used directly as the volume, so 1 plays at full volume and 0 mutes;
		// SetSoundState likewise treats only 1 as on.
		AudioListener.volume	=	StaticVariables.iSoundStatus;
		SetSoundState ();
		if (SoundsHandler.Instance)
			SoundsHandler.Instance.OnChangeBGSound (eBGSoundSource.Menu);
		Instance	=	this;
	}

	void OnEnable ()
	{
		if (Instance == null)
			Instance	=	this;
	}

	void OnDisable ()
	{
		if (Instance)
			Instance	=	null;
	}

	void Start ()
	{
		// Keeps the device screen from dimming or locking while the menu is open.
		Screen.sleepTimeout	=	SleepTimeout.NeverSleep;

		// Flags set before this scene loads let it open straight on level selection or car
		// selection instead of the main menu; both are cleared below once read, so the next load
		// opens on the menu again.
		if (StaticVariables.b_isShowLevelSelection) {
			isShowDiscount			=	false;
			StartCoroutine (ShowLevelSelectionPage(0f));
			// ShowMenuPage shows the GPlus button and is skipped on this path, so the button is
			// hidden explicitly.
			ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.HideGPlus, null);
		}
		else if (StaticVariables.b_isShowCharacterSelection) {
			isShowDiscount			=	false;
			StartCoroutine (ShowCharacterSelection (0f));
			ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.HideGPlus, null);
		}
		else {
			isShowDiscount			=	true;
			StartCoroutine (ShowMenuPage (0f));
		}
		// Each Show coroutine sets the state to None before its first yield, and StartCoroutine
		// runs that part right away, so at this call the state is None and the per-level tile
		// refresh is skipped.
		CheckForButtonVisibility ();
		StaticVariables.b_isShowCharacterSelection	=	false;
		StaticVariables.b_isShowLevelSelection		=	false;
		CheckSocialBtnVisibility ();
		ExternalInterfaceHandler.Instance.OnAdsRelatedCalls (eADS_STATE.Menu);
		// Invoke finds the method by its name, so renaming CheckForAuthenticationSuccess breaks
		// this delayed sign-in label update.
		Invoke ("CheckForAuthenticationSuccess", 0.5f);
	} //	End of Start Function...

	public void CheckForAuthenticationSuccess ()
	{
		// Sets the label to the action the player can take next: "Sign In" when signed out, "Sign
		// Out" when signed in.
		if (PlayGameServicesHandler.Instance.IsSignedIn () == false)
			txt_SignIn.text	=	"Sign In";
		else
			txt_SignIn.text	=	"Sign Out";
	}

	/// <summary>
	/// Public so sign-in code elsewhere can update the label when a result arrives, without asking
	/// the service again.
	/// </summary>
	public void SignInResponse ()
	{
		txt_SignIn.text		=	"Sign Out";
	}

	public void SignOutCall ()
	{
		txt_SignIn.text		=	"Sign In";
	}

	private	void SetVisibilityOfButton (bool isVisible)
	{
		btn_WatchVideo.SetActive (isVisible);
	}

	/// <summary>
	/// Moves the level list horizontally so it opens at a point that depends on how many levels are
	/// unlocked.
	/// </summary>
	private	void SetLevelContentPos ()
	{
		int unlockedLevels		=	StaticVariables.iUnlockedLevels;
		// One step of 289.4737 units for each unlocked level past the second; for example, 5
		// unlocked gives -289.4737 × 3 = -868.4211. With 2 or fewer the offset is 0, so 1 level
		// does not shift the list to the right.
		float contentPosX		=	-289.4737f * (unlockedLevels - 2);
		if (unlockedLevels <= 2)
			contentPosX		=	0;
		obj_LevelContent.transform.localPosition	=	new Vector3 (contentPosX, obj_LevelContent.transform.localPosition.y, 
																	obj_LevelContent.transform.localPosition.z);
	}

	/// <summary>
	/// Buttons pass a fixed name string; a name the current state does not handle does nothing. The
	/// click sound plays first, even when the state is None and the click is then ignored.
	/// </summary>
	public void OnButtonClick (string _btnName)
	{
		if (SoundsHandler.Instance)
			SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.Button);
		switch (StaticVariables.mGameState) {
		case	eGAMESTATE.Menu:
			if (_btnName == "Settings") {
				// Setting None first blocks a second click during the transition. The close and
				// show coroutines run at the same time; the 0.1 s show delay matches the 0.1 s
				// wait in the close coroutines.
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseMenuPage ());
				StartCoroutine (ShowSettingsPage (0.1f));
			}
			else if (_btnName == "Store") {			
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseMenuPage ());
				StartCoroutine (ShowStorePage (0.1f));
			}
			else if (_btnName == "Shop") {
				// Every Shop entry stores its source page first, so the Shop's Back button can
				// return there.
				mPrevState	=	eGAMESTATE.Menu;
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseMenuPage ());
				StartCoroutine (ShowShopPage (0.1f));
			}
			else if (_btnName == "Play") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseMenuPage ());
				StartCoroutine (ShowLevelSelectionPage (0.1f));
			}
			else if (_btnName == "Free500")
				OnShowVideo (1);
			else if (_btnName == "SignIn")
				ExternalInterfaceHandler.Instance.OnPGSRelatedCalls (eBUTTON_CALL_STATE.SignIn, 0);
			else if (_btnName == "LB")
				ExternalInterfaceHandler.Instance.OnPGSRelatedCalls (eBUTTON_CALL_STATE.ShowLeaderboard, 0);
			else if (_btnName == "Ach")
				ExternalInterfaceHandler.Instance.OnPGSRelatedCalls (eBUTTON_CALL_STATE.ShowAchievement, 0);
			else if (_btnName == "MG")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			else if(_btnName == "Rate") {
				// The rating popup opens over the menu page without closing it, and the state
				// stays None until the popup's Rate state takes over.
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (ShowRate1PopUp (0.1f));
			}
			else if(_btnName == "Discount") {
				// The purchase result comes back through InAppPurchaseCallback, where the Discount
				// case also closes the popup.
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.Discount, InAppPurchaseCallback);
			}
			else if(_btnName == "DiscountClose") {
				// Closes the discount popup without changing the state, so the menu keeps taking
				// clicks.
				StartCoroutine (CloseDiscountPage ());
			}
			break;
		case	eGAMESTATE.LevelSelection:
			if (_btnName == "Back") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseLevelSelectionPage ());
				StartCoroutine (ShowMenuPage (0.1f));
			}
			else if (_btnName == "Lvls") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseLevelSelectionPage ());
				StartCoroutine (ShowCharacterSelection (0.1f));
			}
			else if (_btnName == "Shop") {
				mPrevState	=	eGAMESTATE.LevelSelection;
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseLevelSelectionPage ());
				StartCoroutine (ShowShopPage (0.1f));
			}
			else if (_btnName == "UnlockLevels") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.UnlockAllLevels, InAppPurchaseCallback);
			}
			else if (_btnName == "Free500")
				OnShowVideo (1);
			else if (_btnName == "MG")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			break;
		case	eGAMESTATE.Settings:
			if (_btnName == "Back") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseSettingsPage ());
				StartCoroutine (ShowMenuPage (0.1f));
			}
			else if (_btnName == "Shop") {
				mPrevState	=	eGAMESTATE.Settings;
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseSettingsPage ());
				StartCoroutine (ShowShopPage (0.1f));
			}
			else if (_btnName == "Credits") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseSettingsPage ());
				StartCoroutine (ShowCreditsPage (0.1f));
			}
			else if (_btnName == "Free500")
				OnShowVideo (1);
			else if (_btnName == "Promo")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.PromoCode, null);
			else if (_btnName == "MG")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			else if (_btnName == "Sound") {
				if (SoundsHandler.Instance)
					SoundsHandler.Instance.ChangeSoundState ();
				SetSoundState ();
			}
			break;
		case	eGAMESTATE.Store:
			if (_btnName == "Back") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseStorePage ());
				StartCoroutine (ShowMenuPage (0.1f));
			}
			else if (_btnName == "Shop") {
				mPrevState	=	eGAMESTATE.Store;
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseStorePage ());
				StartCoroutine (ShowShopPage (0.1f));
			}
			else if (_btnName == "UnlockLevels")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.UnlockAllLevels, InAppPurchaseCallback);
			else if (_btnName == "UpgradeAll")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.UnlockAllCharacter, InAppPurchaseCallback);
			else if (_btnName == "UnlockAll")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.UnlockAllLevels_Character, InAppPurchaseCallback);
			else if (_btnName == "Free500")
				OnShowVideo (1);
			else if (_btnName == "MG")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			break;
		case	eGAMESTATE.Credits:
			if (_btnName == "Back") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseCreditsPage ());
				// Credits opens from Settings, so Back returns to Settings, not to the menu.
				StartCoroutine (ShowSettingsPage (0.1f));
			}
			else if (_btnName == "Shop") {
				mPrevState	=	eGAMESTATE.Credits;
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseCreditsPage ());
				StartCoroutine (ShowShopPage (0.1f));
			}
			else if (_btnName == "Free500")
				OnShowVideo (1);
			break;
		case	eGAMESTATE.CarSelection:
			if (_btnName == "Back") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseCharacterSelection ());
				StartCoroutine (ShowLevelSelectionPage (0.1f));
			}
			else if (_btnName == "Shop") {
				mPrevState	=	eGAMESTATE.CarSelection;
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseCharacterSelection ());
				StartCoroutine (ShowShopPage (0.1f));
			}
			else if (_btnName == "Play") {
				// Picks the scene by checking which theme array holds the selected level, in the
				// order snow, green, night. If none holds it, sSceneToBeLoaded keeps whatever
				// value it already had.
				if (StaticVariables.SnowLevelsArray.Contains (StaticVariables.iSelectedLevel))
					StaticVariables.sSceneToBeLoaded		=	"Theme1";
				else if (StaticVariables.GreenLevelsArray.Contains (StaticVariables.iSelectedLevel))
					StaticVariables.sSceneToBeLoaded		=	"Theme2";
				else if (StaticVariables.NightLevelsArray.Contains (StaticVariables.iSelectedLevel))
					StaticVariables.sSceneToBeLoaded		=	"Theme3";
				
				StaticVariables.mGameState	=	eGAMESTATE.None;
				// Loads the loading scene right away rather than through a close animation; the
				// state was set to None just above.
				SceneManager.LoadScene ("LoadingScene");
			}
			else if (_btnName == "FreeCash") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseCharacterSelection ());
				StartCoroutine (ShowFreeCash (0.1f));
			}
			else if (_btnName == "UnlockCars")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.UnlockAllCharacter, InAppPurchaseCallback);
			else if (_btnName == "Free500")
				OnShowVideo (1);
			else if (_btnName == "MG")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			break;
		case	eGAMESTATE.Shop:
			if (_btnName == "Back") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseShopPage ());
				// Reopens the page recorded in mPrevState; any other value only closes the Shop.
				switch (mPrevState) {
				case	eGAMESTATE.Menu:
					StartCoroutine (ShowMenuPage (0.1f));
					break;
				case	eGAMESTATE.LevelSelection:
					StartCoroutine (ShowLevelSelectionPage (0.1f));
					break;
				case	eGAMESTATE.Settings:
					StartCoroutine (ShowSettingsPage (0.1f));
					break;
				case	eGAMESTATE.Store:
					StartCoroutine (ShowStorePage (0.1f));
					break;
				case	eGAMESTATE.Credits:
					StartCoroutine (ShowCreditsPage (0.1f));
					break;
				case	eGAMESTATE.CarSelection:
					StartCoroutine (ShowCharacterSelection (0.1f));
					break;
				}
			}
			else if (_btnName == "WatchVideo")
				OnShowVideo (2);
			else if (_btnName == "Buy1")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.CoinPack1, InAppPurchaseCallback);
			else if (_btnName == "Buy2")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.CoinPack2, InAppPurchaseCallback);
			else if (_btnName == "Buy3")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.CoinPack3, InAppPurchaseCallback);
			else if (_btnName == "Buy4")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.CoinPack4, InAppPurchaseCallback);
			else if (_btnName == "Buy5")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.CoinPack5, InAppPurchaseCallback);
			else if (_btnName == "Free500")
				OnShowVideo (1);
			else if (_btnName == "MG")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			break;
		case	eGAMESTATE.FreeCash:
			if (_btnName == "FB") {
				// A free-cash button is marked as used as soon as it is tapped, whether or not the
				// share finishes. CheckSocialBtnVisibility checks only that the key exists, so the
				// stored value 1 has no meaning of its own.
				PlayerPrefs.SetInt ("FB_CC", 1);
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.FreeCash_FB, null);
				CheckSocialBtnVisibility ();
			}
			else if (_btnName == "Tweet") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.FreeCash_twitter, null);
				PlayerPrefs.SetInt ("TWEET_CC", 1);
				CheckSocialBtnVisibility ();
			}
			else if (_btnName == "Insta") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.FreeCash_Insta, null);
				PlayerPrefs.SetInt ("INSTA_CC", 1);
				CheckSocialBtnVisibility ();
			}
			else if (_btnName == "YouTube") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.FreeCash_Youtube, null);
				PlayerPrefs.SetInt ("YT_CC", 1);
				CheckSocialBtnVisibility ();
			}
			else if (_btnName == "Video")
				OnShowVideo (2);
			else if (_btnName == "Back") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseFreeCash ());
				StartCoroutine (ShowCharacterSelection (0.1f));
			}
			else if (_btnName == "Free500")
				OnShowVideo (1);
			else if (_btnName == "MG")
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			break;
		case	eGAMESTATE.Rate:
			// Two-step rating: the first popup closes after 0.1 s and the second opens after 0.15
			// s, so they never overlap.
			if (_btnName == "Rate1") {
				StaticVariables.mGameState	=	eGAMESTATE.None;
				StartCoroutine (CloseRate1Page (0.1f));
				StartCoroutine (ShowRate2PopUp (0.15f));
			}
			else if(_btnName == "Cancel1") {
				StartCoroutine (CloseRate1Page (0.1f));
				// Both cancel buttons set the state back to Menu directly, because the menu page
				// stayed open under the popup.
				StaticVariables.mGameState	=	eGAMESTATE.Menu;
			}
			else if(_btnName == "Rate2") {
				StartCoroutine (CloseRate2Page (0.1f));
				StaticVariables.mGameState	=	eGAMESTATE.Menu;
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.Rate, null);
				// Checks again after one second, so the rate button is hidden if
				// AdsManager.Instance.IsRated is true by then; Invoke finds the method by its
				// name.
				Invoke ("CheckSocialBtnVisibility", 1f);
			}
			else if(_btnName == "Cancel2") {
				StartCoroutine (CloseRate2Page (0.1f));
				StaticVariables.mGameState	=	eGAMESTATE.Menu;
			}
			break;
		}
	}

	private	void SetSoundState ()
	{
		if (StaticVariables.iSoundStatus == 1) {
			_SoundTxt.text		=	"Sound On";
			_SoundBtn.sprite	=	_soundOn;
		}
		else {
			_SoundTxt.text		=	"Sound Off";
			_SoundBtn.sprite	=	_soundOff;
		}
	}

	/// <summary>
	/// Hides each social button whose key has been saved, and the rate button once rated. It never
	/// shows a button again, so the state only moves toward hidden.
	/// </summary>
	private	void CheckSocialBtnVisibility ()
	{
		if (PlayerPrefs.HasKey ("FB_CC"))
			obj_BtnFB.SetActive (false);
		if (PlayerPrefs.HasKey ("TWEET_CC"))
			obj_BtnTweet.SetActive (false);
		if (PlayerPrefs.HasKey ("INSTA_CC"))
			obj_BtnInsta.SetActive (false);
		if (PlayerPrefs.HasKey ("YT_CC"))
			obj_BtnYoutube.SetActive (false);

		if (AdsManager.Instance.IsRated)
			btn_Rate.SetActive (false);
	}

	/// <summary>
	/// ID 1 starts a coin video with no callback here; ID 2 starts a video whose success is handled
	/// by OnVideoSuccess. Any other ID does nothing.
	/// </summary>
	private	void OnShowVideo (int videoID)
	{
		if (videoID == 1) {
			ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.CoinVideoAds, null);
		}
		else if (videoID == 2) {
			ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.ResumeVideoAds, OnVideoSuccess);
		}
	} //	End of OnShowVideo Function...

	public	void OnVideoSuccess (eBUTTON_CALL_STATE mVideoState)
	{
		// Coins are added only for the ResumeVideoAds result; any other state passed in is
		// ignored.
		if (mVideoState == eBUTTON_CALL_STATE.ResumeVideoAds) {
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! " + StaticVariables.iCoin_ShopVideo + " Cash added Successfully!");
			StaticVariables.iTotalCoins	+=	StaticVariables.iCoin_ShopVideo;
		}
	}

	/// <summary>
	/// Grants whatever the result state names, shows a toast, then always calls
	/// CheckForButtonVisibility, even for a state none of the branches match.
	/// </summary>
	public void	InAppPurchaseCallback (eBUTTON_CALL_STATE mSta)
	{
		if (mSta == eBUTTON_CALL_STATE.CoinPack1) {
			StaticVariables.iTotalCoins		+=	StaticVariables.iCoin_Shop1;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! " + StaticVariables.iCoin_Shop1 + " Cash added Successfully!");
		}
		else if (mSta == eBUTTON_CALL_STATE.CoinPack2) {
			StaticVariables.iTotalCoins		+=	StaticVariables.iCoin_Shop2;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! " + StaticVariables.iCoin_Shop2 + " Cash added Successfully!");
		}
		else if (mSta == eBUTTON_CALL_STATE.CoinPack3) {
			StaticVariables.iTotalCoins		+=	StaticVariables.iCoin_Shop3;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! " + StaticVariables.iCoin_Shop3 + " Cash added Successfully!");
		}
		else if (mSta == eBUTTON_CALL_STATE.CoinPack4) {
			StaticVariables.iTotalCoins		+=	StaticVariables.iCoin_Shop4;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! " + StaticVariables.iCoin_Shop4 + " Cash added Successfully!");
		}
		else if (mSta == eBUTTON_CALL_STATE.CoinPack5) {
			StaticVariables.iTotalCoins		+=	StaticVariables.iCoin_Shop5;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! " + StaticVariables.iCoin_Shop5 + " Cash added Successfully!");
		}
		else if (mSta == eBUTTON_CALL_STATE.UnlockAllLevels) {
			// Setting unlocked levels equal to the total makes the >= check in
			// CheckForButtonVisibility hide the level-unlock buttons.
			StaticVariables.iUnlockedLevels			=	StaticVariables.iTotalLevels;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! All Levels are unlocked Successfully!");
		}
		else if (mSta == eBUTTON_CALL_STATE.UnlockAllCharacter) {
			// The exact string that CheckForButtonVisibility and ShowDiscountPopUp compare against
			// to decide that all cars are unlocked.
			StaticVariables.strUnlockedCars			=	"1111111";
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! All cars are unlocked Successfully!");
			// The car selection page is updated only if a CarSelectionHandler is found in the
			// scene at that moment.
			if(FindObjectOfType <CarSelectionHandler> ()) {
				FindObjectOfType <CarSelectionHandler> ().SetSelectedCarDetails ();
			}
		}
		else if (mSta == eBUTTON_CALL_STATE.UnlockAllLevels_Character) {
			StaticVariables.strUnlockedCars			=	"1111111";
			StaticVariables.iUnlockedLevels			=	StaticVariables.iTotalLevels;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! All Cars and Levels are unlocked Successfully!");
			if(FindObjectOfType <CarSelectionHandler> ()) {
				FindObjectOfType <CarSelectionHandler> ().SetSelectedCarDetails ();
			}
		}
		else if (mSta == eBUTTON_CALL_STATE.Discount) {
			// A discount purchase grants the same cars and levels as the combined unlock, and also
			// closes the discount popup.
			StaticVariables.strUnlockedCars			=	"1111111";
			StaticVariables.iUnlockedLevels			=	StaticVariables.iTotalLevels;
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! All Cars and Levels are unlocked Successfully!");
			if(FindObjectOfType <CarSelectionHandler> ()) {
				FindObjectOfType <CarSelectionHandler> ().SetSelectedCarDetails ();
			}
			StartCoroutine (CloseDiscountPage ());
		}
		CheckForButtonVisibility ();
	}
	
	/// <summary>
	/// Only hides purchase buttons and never shows them again. The combined unlock button is hidden
	/// only when both levels and cars are fully unlocked.
	/// </summary>
	public void CheckForButtonVisibility ()
	{
		bool allLevelsUnlocked	=	false;
		bool allCarsUnlocked	=	false;
		if (StaticVariables.iUnlockedLevels >= StaticVariables.iTotalLevels) {
			btn_UnlockLevel_LS.SetActive (false);
			btn_UnlockLevel_Store.SetActive (false);
			allLevelsUnlocked	=	true;
		}
		if (StaticVariables.strUnlockedCars == "1111111") {
			btn_UpgradeAll_CS.SetActive (false);
			btn_UpgradeAll_Store.SetActive (false);
			allCarsUnlocked		=	true;
		}
		if (allLevelsUnlocked && allCarsUnlocked)
			btn_UnlockAll.SetActive (false);

		// Level tiles are refreshed only while the level selection state is active, so calls made
		// during a transition (state None) skip this step.
		if (StaticVariables.mGameState == eGAMESTATE.LevelSelection)
			CheckForLevelVisibility ();
	}

	private void CheckForLevelVisibility ()
	{
		// FindObjectsOfType returns only active objects, so only tiles on the level page that is
		// currently shown are refreshed.
		LSLevelDetails[] all_Levels_LS	=	FindObjectsOfType<LSLevelDetails> ();
		foreach (LSLevelDetails mLS in all_Levels_LS)
			mLS.Visibility ();
	}

	/// <summary>
	/// Each Show coroutine sets the state to None, waits, activates its page, then passes the
	/// page's state to its entry animation. This class itself never sets the state to
	/// LevelSelection, Settings, Store, Shop, Credits, CarSelection or FreeCash.
	/// </summary>
	IEnumerator ShowLevelSelectionPage (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		// Hides the level-unlock button before the page becomes visible if every level is already
		// unlocked.
		CheckForButtonVisibility ();
		obj_LS.SetActive (true);
		SetVisibilityOfButton (false);
		SetLevelContentPos ();
		StartCoroutine (obj_LS.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.LevelSelection));
	}
	/// <summary>
	/// Close coroutines start the exit animation and wait 0.1 s; they do not deactivate the page
	/// themselves.
	/// </summary>
	IEnumerator CloseLevelSelectionPage ()
	{
		StartCoroutine (obj_LS.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
	}
	
	IEnumerator ShowSettingsPage (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		obj_Settings.SetActive (true);
		SetVisibilityOfButton (true);
		StartCoroutine (obj_Settings.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.Settings));
	}
	IEnumerator CloseSettingsPage ()
	{
		StartCoroutine (obj_Settings.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
	}

	IEnumerator ShowMenuPage (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		// The GPlus button is shown whenever the menu page opens and hidden again in
		// CloseMenuPage.
		ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.ShowGPlus, null);
		obj_Menu.SetActive (true);
		StartCoroutine (obj_Menu.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.Menu));
		// The watch-video button comes back 0.75 s after the menu's entry animation starts, not
		// together with the page.
		yield return new WaitForSeconds (0.75f);
		SetVisibilityOfButton (true);
	}
	IEnumerator CloseMenuPage ()
	{
		ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.HideGPlus, null);
		StartCoroutine (obj_Menu.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
	}

	/// <summary>
	/// Public coroutine: the popup opens only while some level or car is still locked. The three
	/// texts are set either way, so they change even when the popup stays hidden.
	/// </summary>
	public IEnumerator ShowDiscountPopUp (string discountTxt = "", float delayTime = 0f)
	{
		yield return new WaitForSeconds (delayTime);
		if (StaticVariables.iUnlockedLevels < StaticVariables.iTotalLevels || StaticVariables.strUnlockedCars != "1111111") {
			obj_Discount.SetActive (true);
			StartCoroutine (obj_Discount.GetComponent <PopUpAnimationHandler> ().EntryAnimation (eGAMESTATE.None));
		}

		txt_Discount.text	=	string.Empty + discountTxt;
		// Prices come from ExternalInterfaceHandler by item index; the discounted price goes to
		// the new-price text and the regular one to the old-price text.
		txt_NewPrice.text	=	string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (8);
		txt_oldPrice.text	=	string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (2);
	}
	private	IEnumerator CloseDiscountPage ()
	{
		// Hidden at once with no exit animation; the wait that follows has no effect on the popup.
		obj_Discount.SetActive (false);
		yield return new WaitForSeconds (0.1f);
	}
	
	public IEnumerator ShowRate1PopUp (float delayTime = 0f)
	{
		yield return new WaitForSeconds (delayTime);
		obj_Rate1.SetActive (true);
		// Both rating popups pass the Rate state, which is the one OnButtonClick uses to handle
		// their buttons.
		StartCoroutine (obj_Rate1.GetComponent <PopUpAnimationHandler> ().EntryAnimation (eGAMESTATE.Rate));
	}
	IEnumerator CloseRate1Page (float delay)
	{
		// Rating popups are deactivated after the given delay, with no exit animation.
		yield return new WaitForSeconds (delay);
		obj_Rate1.SetActive (false);
	}
	public IEnumerator ShowRate2PopUp (float delayTime = 0f)
	{
		yield return new WaitForSeconds (delayTime);
		obj_Rate2.SetActive (true);
		StartCoroutine (obj_Rate2.GetComponent <PopUpAnimationHandler> ().EntryAnimation (eGAMESTATE.Rate));
	}
	
	IEnumerator CloseRate2Page (float delay)
	{
		yield return new WaitForSeconds (delay);
		obj_Rate2.SetActive (false);
	}

	/// <summary>
	/// Opened only from car selection; its Back button returns to car selection.
	/// </summary>
	IEnumerator ShowFreeCash (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		obj_FreeCash.SetActive (true);
		StartCoroutine (obj_FreeCash.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.FreeCash));
	}
	IEnumerator CloseFreeCash ()
	{
		StartCoroutine (obj_FreeCash.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
		// Leaves the state at None: ShowCharacterSelection runs at the same time, and its entry
		// animation sets car-select state once it ends.
		StaticVariables.mGameState	=	eGAMESTATE.None;
	}
	
	/// <summary>
	/// Updates the unlock buttons before the Store page opens, so items already owned are not
	/// offered.
	/// </summary>
	IEnumerator ShowStorePage (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		CheckForButtonVisibility ();
		obj_Store.SetActive (true);
		SetVisibilityOfButton (true);
		StartCoroutine (obj_Store.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.Store));
	}
	IEnumerator CloseStorePage ()
	{
		StartCoroutine (obj_Store.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
	}
	
	IEnumerator ShowShopPage (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		obj_Shop.SetActive (true);
		SetVisibilityOfButton (false);
		// The StorePlus object is hidden while the Shop is open and shown again by CloseShopPage
		// after its 0.1 s wait.
		obj_StorePlus.SetActive (false);
		StartCoroutine (obj_Shop.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.Shop));
	}
	IEnumerator CloseShopPage ()
	{
		StartCoroutine (obj_Shop.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
		obj_StorePlus.SetActive (true);
	}
	
	IEnumerator ShowCreditsPage (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		obj_Credits.SetActive (true);
		StartCoroutine (obj_Credits.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.Credits));
	}
	IEnumerator CloseCreditsPage ()
	{
		StartCoroutine (obj_Credits.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
	}
	
	/// <summary>
	/// Updates the unlock buttons before showing the car page, so "unlock all cars" is hidden if
	/// every car is owned.
	/// </summary>
	IEnumerator ShowCharacterSelection (float delayTime = 0f)
	{
		StaticVariables.mGameState	=	eGAMESTATE.None;
		yield return new WaitForSeconds (delayTime);
		CheckForButtonVisibility ();
		obj_CS.SetActive (true);
		SetVisibilityOfButton (true);
		StartCoroutine (obj_CS.GetComponent <MenuPageAnimation> ().EntryAnimation (eGAMESTATE.CarSelection));
	}
	IEnumerator CloseCharacterSelection ()
	{
		StartCoroutine (obj_CS.GetComponent <MenuPageAnimation> ().ExitAnimation ());
		yield return new WaitForSeconds (0.1f);
	}
}
