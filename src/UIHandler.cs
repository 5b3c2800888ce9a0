/*
 * Drives the in-game overlays. OnButtonClick plays the click sound and dispatches on
 * StaticVariables.mGameState, so a button name such as "Retry" acts only in the states that list
 * it. Instruction, pause, fail, complete, retrieve, rate and share panels appear by setting the
 * state and activating an object, often after an Invoke delay. Rewarded videos go through
 * ExternalInterfaceHandler with callbacks back into this class. Leaving the level stores the
 * target scene name and loads LoadingScene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class UIHandler : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and OnEnable and cleared in OnDisable, so other code sees null while this
	/// object is inactive.
	/// </summary>
	public static UIHandler Instance ;

	public GameObject obj_LF ;
	public GameObject obj_LC ;
	public GameObject obj_Pause ;
	public GameObject obj_Instruction ;
	public GameObject obj_RetriveLevel ;
	public GameObject obj_shareGame;
	public GameObject obj_RateGame;

	/// <summary>
	/// Last checkpoint passed to UpdateCheckPoint. While it is null, a failed level goes straight
	/// to the fail panel; otherwise the retrieve offer is shown.
	/// </summary>
	Transform _CheckPoint ;

	public Text _rateDes ;
	public Text _shareDes ;
	public Text _SoundTxt;
	public Image _SoundBtn ;
	public Sprite _soundOn ;
	public Sprite _soundOff ;

	public Text _cointoAdd ;
	public GameObject _cointoAddParent ;
	[HideInInspector]
	public int iTotalExtraRewards;
	void Awake()
	{
		// Applies the saved 0/1 sound flag to the listener and the sound button before any panel
		// appears.
		AudioListener.volume = StaticVariables.iSoundStatus ;
		SetSoundState ();
		if (SoundsHandler.Instance) {
			SoundsHandler.Instance.OnChangeBGSound (eBGSoundSource.Theme1);
		}
		Instance = this ;
	}

	void OnEnable()
	{
		if (Instance == null) {
			Instance = this;
		}

	}

	void OnDisable()
	{
		if (Instance) {
			Instance = null;
		}
	}

	// Use this for initialization
	void Start ()
	{
		StaticVariables.b_isShowCharacterSelection = false ;
		StaticVariables.b_isShowLevelSelection = false ;
		// GetInt returns 0 for a missing key, so the instructions appear 0.75 s after a first
		// start. They keep appearing until OnInstructionOkClick saves "Ins_CC" as 1.
		if(PlayerPrefs.GetInt("Ins_CC") != 1) {
			Invoke ("ShowInstruction" , 0.75f);
		}
		ExternalInterfaceHandler.Instance.OnAdsRelatedCalls (eADS_STATE.GamePlay);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void OnButtonClick(string _btnName)
	{
		if( SoundsHandler.Instance ) {
			SoundsHandler.Instance.OnPlayEffect (eEffectSoundSource.Button);
		}

		Debug.Log ("State: " + StaticVariables.mGameState + ":::" + _btnName);
		// A name not matched in the current state does nothing. States not listed here, such as
		// None, which is set while panels animate in, ignore every button.
		switch (StaticVariables.mGameState) {
		case eGAMESTATE.Instruction:
			if (_btnName == "Ok") {
				OnInstructionOkClick ();
			}
				break;
		case eGAMESTATE.GamePlay:
			if (_btnName == "Pause") {
				ShowPause();
			}
				break;
		case eGAMESTATE.LevelFail:
			if (_btnName == "Retry") {
				OnRetryClick();
			} else if (_btnName == "Home") {
				OnHomeClick();
			} else if (_btnName == "MG") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			} else if (_btnName == "Free500") {
				OnShowVideo (1);
			}
				break;

		case eGAMESTATE.LevelComplete:
			if (_btnName == "Next") {
				OnNextClick();
			} else if(_btnName == "Retry") {
				OnRetryClick();
			} else if (_btnName == "Home") {
				OnHomeClick();
			} else if (_btnName == "MG") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			} else if (_btnName == "Free500") {
				OnShowVideo (1);
			} else if (_btnName == "2X") {
				OnShowVideo (2);
			} else if (_btnName == "Like") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.FBLike, null);
			} else if (_btnName == "Share") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.FBShare, null);
			} else if (_btnName == "ShareDesigned") {
				// The popup closes 0.5 s later through Invoke by method name, so OnCloseShare and
				// OnCloseRate must keep their names.
				Invoke ("OnCloseShare", 0.5f);
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.FBShare, null);
			} else if (_btnName == "ShareClose") {
				Invoke ("OnCloseShare", 0.5f);
			} else if (_btnName == "Rate") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.Rate, null);
				Invoke ("OnCloseRate", 0.5f);
			} else if (_btnName == "RateClose") {
				Invoke ("OnCloseRate", 0.5f);
			}
				break;

		case eGAMESTATE.Pause:
			if (_btnName == "Resume") {
				OnResumeClick ();
			}  else if (_btnName == "Retry") {
				OnRetryClick();
			} else if (_btnName == "Home") {
				OnHomeClick();
			} else if (_btnName == "Sound") {
				if( SoundsHandler.Instance ) {
					SoundsHandler.Instance.ChangeSoundState();
				}
				SetSoundState();
			} else if (_btnName == "Free500") {
				OnShowVideo (1);
			} else if (_btnName == "MG") {
				ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.MoreGames, null);
			}
			break;
		case eGAMESTATE.RetriveLevel:
			if (_btnName == "Resume") {
				onRetriveClick();
			} else if (_btnName == "Cancel") {
				OnRetriveCancel();
			}
			break;
		}
	}

	void CheckForRateAndShare()
	{
		// A rate or share popup opens only on levels listed by AdsManager, and only until that
		// action is recorded. Both popups can open at once.
		if (!AdsManager.Instance.IsRated) {
			if (AdsManager.Instance.rateLevels.Contains (StaticVariables.iSelectedLevel)) {
				_rateDes.text = string.Empty + AdsManager.Instance.rateMessage;
				ShowRate ();
			}
		}

		if (!AdsManager.Instance.IsShared) {
			if (AdsManager.Instance.shareLevels.Contains (StaticVariables.iSelectedLevel)) {
				_shareDes.text = string.Empty + AdsManager.Instance.shareMessage;
				ShowShare ();
			}
		}
	}

	public void ShowRate()
	{
		obj_RateGame.SetActive (true);
	}

	public void ShowShare()
	{
		obj_shareGame.SetActive (true);
	}

	void OnCloseRate()
	{
		obj_RateGame.SetActive (false);
	}

	void OnCloseShare()
	{
		obj_shareGame.SetActive (false);
	}

	void SetSoundState()
	{
		if( StaticVariables.iSoundStatus == 1) {
			_SoundTxt.text = "Sound On";
			_SoundBtn.sprite = _soundOn ;
		}
		else {
			_SoundTxt.text = "Sound Off";
			_SoundBtn.sprite = _soundOff ;
		}
	}

	/// <summary>
	/// Id 1 asks for a coin video with no callback. Id 2 asks for a reward video whose success
	/// doubles the level-complete rewards through OnVideoSuccess. Any other id does nothing.
	/// </summary>
	void OnShowVideo(int videoID)
	{
		if (videoID == 1) {
			ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.CoinVideoAds, null);
		} else if(videoID == 2) {
			ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.RewardVideoAds, OnVideoSuccess);
		}
	}

	public void OnVideoSuccess(eBUTTON_CALL_STATE mVideoState)
	{
		if (mVideoState == eBUTTON_CALL_STATE.RewardVideoAds) {
			ExternalInterfaceHandler.Instance.ShowToastMsg ("Congratulations! Rewards are doubled Successfully!");
			obj_LC.GetComponent <LevelCompleteAnimation> ().Video2XRewards ();
		}
	}

	public void ShowInstruction()
	{
		StaticVariables.mGameState = eGAMESTATE.Instruction ;
		obj_Instruction.SetActive (true);
	}

	void OnInstructionOkClick()
	{
		PlayerPrefs.SetInt ("Ins_CC", 1);
		obj_Instruction.SetActive (false);
		StaticVariables.mGameState = eGAMESTATE.GamePlay ;
	}

	public void ShowRetriveLevel()
	{
		// Gameplay is paused before the player is offered a resume from the checkpoint.
		GameController.Instance.OnPause ();
		StaticVariables.mGameState = eGAMESTATE.RetriveLevel ;
		obj_RetriveLevel.SetActive (true);
	}

	void onRetriveClick()
	{
		ExternalInterfaceHandler.Instance.OnExternalCallFromGame (eBUTTON_CALL_STATE.ResumeVideoAds, OnRetriveVideoSuccess);
	}

	public void OnRetriveVideoSuccess(eBUTTON_CALL_STATE mVideo)
	{
		if (mVideo == eBUTTON_CALL_STATE.ResumeVideoAds) {
			// Clearing the state blocks buttons while the controller resumes from the stored
			// checkpoint.
			StaticVariables.mGameState = eGAMESTATE.None ;
			GameController.Instance.OnResumeGameSuccess (_CheckPoint);
			obj_RetriveLevel.SetActive (false);
		}
	}

	void OnRetriveCancel()
	{
		StaticVariables.mGameState = eGAMESTATE.None ;
		obj_RetriveLevel.SetActive (false);
		EnabledLevelFailAfterDelay ();
	}
	public void ShowPause()
	{
		GameController.Instance.OnPause ();
		StaticVariables.mGameState = eGAMESTATE.Pause ;
		obj_Pause.SetActive (true);
	}

	public void UpdateCheckPoint(Transform _pt)
	{
		_CheckPoint = _pt;
	}

	public void UpdateReward()
	{
		// The integer overload excludes the upper bound, so each bonus is between 50 and 149
		// coins.
		int _rand = Random.Range (50, 150);
		iTotalExtraRewards += _rand;

		_cointoAdd.text = "+" + _rand;
		_cointoAddParent.SetActive (true);
		// Any running iTween is removed first, so a new reward restarts the shake and its 2-second
		// timer.
		if( _cointoAddParent.GetComponent <iTween> () ) {
			DestroyImmediate (_cointoAddParent.GetComponent<iTween> ());
		}
		// When the shake ends, iTween calls DisableAfterDelay on this object to hide the popup.
		iTween.ShakeScale (_cointoAddParent, iTween.Hash ("amount", Vector3.one * 0.05f, "time", 2f, "easetype", iTween.EaseType.linear, "oncomplete", "DisableAfterDelay", "oncompletetarget", gameObject));
	}

	public void DisableAfterDelay()
	{
		_cointoAddParent.SetActive (false);
	}


	public void ShowLevelFail()
	{
		// Input stays blocked during the delay, until the next panel sets its own state.
		StaticVariables.mGameState = eGAMESTATE.None ;
		if (_CheckPoint==null) {
			Invoke ("EnabledLevelFailAfterDelay", 1.5f);
		} else {
			// With a checkpoint the retrieve offer comes after 1 s; without one the fail panel
			// comes after 1.5 s.
			Invoke ("ShowRetriveLevel", 1f);
		}
	}

	void EnabledLevelFailAfterDelay()
	{
		StaticVariables.mGameState = eGAMESTATE.None ;
		obj_LF.SetActive (true);
		// The fail panel's animation sets the LevelFail state only when it finishes, so its
		// buttons work only then.
		StartCoroutine (obj_LF.GetComponent <LevelFailAnimation> ().EntryAnimation (eGAMESTATE.LevelFail));
	}

	public void ShowLevelComplete()
	{
		StaticVariables.mGameState = eGAMESTATE.None ;
		Invoke ("EnableLevelComplete", 1.5f);
	}

	void EnableLevelComplete()
	{
		StaticVariables.mGameState = eGAMESTATE.None ;
		obj_LC.SetActive (true);
		StartCoroutine (obj_LC.GetComponent <LevelCompleteAnimation> ().EntryAnimation (eGAMESTATE.LevelComplete)); 
		// The rate and share check runs 4 s after the complete panel opens.
		Invoke ("CheckForRateAndShare", 4f);
	}

	void OnResumeClick()
	{
		obj_Pause.SetActive (false);
		StaticVariables.mGameState = eGAMESTATE.GamePlay ;
		GameController.Instance.OnResume ();
	}

	void OnNextClick()
	{
		// Next sets the level-selection flag, Retry sets the character-selection flag, and Home
		// sets neither. Start clears both flags when a level begins.
		StaticVariables.b_isShowLevelSelection = true ;
		StaticVariables.sSceneToBeLoaded = "MenuScene";
		SceneManager.LoadScene("LoadingScene");
	}

	void OnRetryClick()
	{
		StaticVariables.b_isShowCharacterSelection = true ;
		StaticVariables.sSceneToBeLoaded = "MenuScene";
		SceneManager.LoadScene("LoadingScene");
	}

	void OnHomeClick()
	{
		StaticVariables.sSceneToBeLoaded = "MenuScene";
		SceneManager.LoadScene("LoadingScene");
	}
}
