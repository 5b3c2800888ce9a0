using UnityEngine;
using System;
using UnityEngine.Purchasing;
/// <summary>
/// SCRIPT TO HANDLE SDK INTERACTION.Do not Edit this script.
/// </summary>
public class ExternalInterfaceHandler : MonoBehaviour
{
	public delegate void ExternalInterfaceCallBack(eBUTTON_CALL_STATE _btnState);
	
	public ExternalInterfaceCallBack OnInterfaceCallback;

	private eBUTTON_CALL_STATE mButtonState;
	
	private static ExternalInterfaceHandler mInstance=null;
    private bool isTesting = false;
	private string _status=string.Empty;
    private int AdLevelNo;

	public static ExternalInterfaceHandler Instance
	{
		get
		{
			if(mInstance==null)
			{
				GameObject _obj=new GameObject();
				_obj.name="ExternalInterfaceHandler";
				DontDestroyOnLoad(_obj);
				_obj.AddComponent<ExternalInterfaceHandler>();
				mInstance=_obj.GetComponent<ExternalInterfaceHandler>();
			}
			return mInstance;
		}
	}
	
		// Routes ad requests by game state
        public void OnAdsRelatedCalls(eADS_STATE mAdsState)
        {
			Debug.Log("::"+mAdsState);
			AdLevelNo = StaticVariables.iSelectedLevel;
            switch (mAdsState)
            {
                case eADS_STATE.GamePlay:
                    InGame_Ad_INT();
                    break;
                case eADS_STATE.LevelComplete:
                    LC_AD();
                    break;
                case eADS_STATE.LevelFailed:
                    LF_AD();
                    break;
                case eADS_STATE.Menu:
                    Menu_Ad_INT();
                    break;
            }
     	}

        // Gets the button call with a callback,Saves the callback to send if required
        public void OnExternalCallFromGame(eBUTTON_CALL_STATE _touchState, ExternalInterfaceCallBack onCallBack = null)
        {
            Debug.Log("::" + _touchState);
            mButtonState=_touchState;
     
            if (onCallBack!=null)
            {
                OnInterfaceCallback=onCallBack;
            }

            switch (_touchState)
            {
                case eBUTTON_CALL_STATE.HideGPlus:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.HideGPlusBtn();
                    break;
                case eBUTTON_CALL_STATE.ShowGPlus:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.ShowGPlusBtn();
                    break;
                case eBUTTON_CALL_STATE.PromoCode:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.ShowPromoPopup("Enter Promo Code and get 5000 coins for FREE!!");
                    break;
                case eBUTTON_CALL_STATE.ResumeVideoAds:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_RewardVideo(RewardType.WatchToResume);
                    break; 
                case eBUTTON_CALL_STATE.RewardVideoAds:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_RewardVideo(RewardType.DoubleReward);
                    break;
                case eBUTTON_CALL_STATE.CoinVideoAds:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_RewardVideo(RewardType.Coins);
                    break;
                case eBUTTON_CALL_STATE.CharacterUnlockVideoAds:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_RewardVideo(RewardType.Unlock);
                    break;
                case eBUTTON_CALL_STATE.CoinPack1:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(3);
                    break;
                case eBUTTON_CALL_STATE.CoinPack2:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(4);
                    break;
                case eBUTTON_CALL_STATE.CoinPack3:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(5);
                    break;
                case eBUTTON_CALL_STATE.CoinPack4:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(6);
                    break;
                case eBUTTON_CALL_STATE.CoinPack5:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(7);
                    break;
                case eBUTTON_CALL_STATE.CoinPack6:
                    break;
                case eBUTTON_CALL_STATE.CoinPack7:
                    break;
                case eBUTTON_CALL_STATE.CoinPack8:
                    break;
                case eBUTTON_CALL_STATE.CoinPack9:
                    break;
                case eBUTTON_CALL_STATE.CoinPack10:
                    break;
                case eBUTTON_CALL_STATE.RemoveAds:
                    break;
                case eBUTTON_CALL_STATE.Discount:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(8);
                    break;
                case eBUTTON_CALL_STATE.UnlockAllCharacter:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(1);
                    break;
                case eBUTTON_CALL_STATE.UnlockAllLevels:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(0);
                    break;
                case eBUTTON_CALL_STATE.UnlockAllLevels_Character:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_PuchaseCheck(2);
                    break;
                case eBUTTON_CALL_STATE.UnlockAssaultUpgrades:
                    break;
                case eBUTTON_CALL_STATE.UnlockSniperUpgrades:
                    break;
                case eBUTTON_CALL_STATE.ResumeInApp:
                    break;
                case eBUTTON_CALL_STATE.DownloadGame_FreeCash:
                    break;
                case eBUTTON_CALL_STATE.MoreGames:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Check_MoreGamesLink();
                    break;
                case eBUTTON_CALL_STATE.FBShare:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_FbShare();
                    break;
                case eBUTTON_CALL_STATE.FBLike:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_FBLike();
                    break;
                case eBUTTON_CALL_STATE.FreeCash_FB:
                    if (SocialButtonEvents.Instance)
                        SocialButtonEvents.Instance.LikeGame();
                    break;
                case eBUTTON_CALL_STATE.FreeCash_Insta:
                    if (SocialButtonEvents.Instance)
                        SocialButtonEvents.Instance.InstaGame();
                    break;
                case eBUTTON_CALL_STATE.FreeCash_twitter:
                    if (SocialButtonEvents.Instance)
                        SocialButtonEvents.Instance.Follow();
                    break;
                case eBUTTON_CALL_STATE.FreeCash_Youtube:
                    if (SocialButtonEvents.Instance)
                        SocialButtonEvents.Instance.Subscribe();
                    break;
                case eBUTTON_CALL_STATE.Rate:
                    AdsManager.Instance.RateGame();
                    break;
            }
        }


        public void ShowToastMsg(string description)
        {
            MyAdsManager.myScript.ShowToastMsg(description);
        }

		// PGS CALLS
		public void OnPGSRelatedCalls(eBUTTON_CALL_STATE _touchState,int ScoreVal=0)
        {
			switch (_touchState) {
			case eBUTTON_CALL_STATE.SignIn:
				if(MyAdsManager.myScript)
					MyAdsManager.myScript.Call_Authenticate();
				break;
			case eBUTTON_CALL_STATE.ShowAchievement:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Call_AchShow();
				break;
			case eBUTTON_CALL_STATE.ShowLeaderboard:
				if(MyAdsManager.myScript)
					MyAdsManager.myScript.Call_LbShow();
				break;
			case eBUTTON_CALL_STATE.SubmitScore:
                    if (MyAdsManager.myScript)
                        MyAdsManager.myScript.Push_LB(ScoreVal);
				break;
			case eBUTTON_CALL_STATE.SubmitAchievement:
				if(MyAdsManager.myScript)
					MyAdsManager.myScript.AchievementSubmit(ScoreVal);
				break;
	
			}
		}
        
	
        //Send callback for a started call
	    public void OnReturn(eBUTTON_CALL_STATE mState = eBUTTON_CALL_STATE.None, string _status="")
		{
			if (mState == eBUTTON_CALL_STATE.None)
				mState = mButtonState;

			if (OnInterfaceCallback!=null)
	            OnInterfaceCallback(mState);
			OnInterfaceCallback=null;
	   }

       public void OnSignedInResponse()
       {
		   if (MenuHandler.Instance)
			   MenuHandler.Instance.SignInResponse ();
       }

       public void OnSignedOutResponse()
        {
            if (MenuHandler.Instance)
                MenuHandler.Instance.SignOutCall();
        }

		public void OnVideoAdsViewSuccess(RewardType mRewardType)
		{
			Debug.Log("TYPE ::" + mRewardType);
			if(mRewardType==RewardType.DoubleReward)
			{
				if (OnInterfaceCallback!=null)
				{
					Debug.Log("CABB");
					OnInterfaceCallback(eBUTTON_CALL_STATE.RewardVideoAds);
				}

			}
            else if (mRewardType == RewardType.WatchToResume)
            {
                if (OnInterfaceCallback != null)
                    OnInterfaceCallback(eBUTTON_CALL_STATE.ResumeVideoAds);
            }
            else if (mRewardType == RewardType.Unlock)
            {
                if (OnInterfaceCallback != null)
                    OnInterfaceCallback(eBUTTON_CALL_STATE.CharacterUnlockVideoAds);
            }
			OnInterfaceCallback=null;
		}
    



        public string getStringForBuyButtons(int buttonId)
        {
            string _str = "Buy";
            if (MyAdsManager.myScript)
            {
                _str = PlayerPrefs.GetString(AdsManager.Instance.productIds[buttonId].id, "Buy");
            }
            return _str;
        }
        #region Ad methods...
        public void InGame_Ad_INT()
        {
            if (MyAdsManager.myScript)
                MyAdsManager.myScript.IngameAd(AdLevelNo);

        }

        public void Menu_Ad_INT()
        {
            if (MyAdsManager.myScript)
                MyAdsManager.myScript.MenuAd(AdLevelNo);

            if (MyAdsManager.myScript && MyAdsManager.myScript.Check_DiscountPopUp() && MenuHandler.Instance && MenuHandler.Instance.isShowDiscount)
            {
                StartCoroutine(MenuHandler.Instance.ShowDiscountPopUp(MyAdsManager.myScript.TextMsg_Discount, 1f));

                print("CALL DISCOUNT POPUP : IN");
            }
        }

        void LC_AD()
        {
            if (MyAdsManager.myScript == null)
                return;

            MyAdsManager.myScript.LevelCompAd(AdLevelNo);
        }

        void LF_AD()
        {
            if (MyAdsManager.myScript)
                MyAdsManager.myScript.LevelFailAd(AdLevelNo);
        }
        #endregion
}
