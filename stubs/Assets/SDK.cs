// Stand-in for the ads, in-app billing, Play Games sign-in and social SDK (outside services, not
// rebuilt): each call logs a line. Billing answers unpaid; only a test's own call makes it answer paid.
using System.Collections.Generic;
using UnityEngine;

namespace WelraLor
{
}

public enum RewardType
{
	WatchToResume,
	DoubleReward,
	Coins,
	Unlock,
}

public class MyAdsManager : MonoBehaviour
{
	public static MyAdsManager myScript;
	public bool DiscountPopUp = true;
	public string TextMsg_Discount = "Everything unlocked, for less!";
	public int iVideosWatched;
	bool isPaid;

	void Awake ()
	{
		myScript = this;
	}

	static void Log (string line)
	{
		Debug.Log ("SDK: " + line);
	}

	public void HideGPlusBtn () { Log ("hide G+ button"); }
	public void ShowGPlusBtn () { Log ("show G+ button"); }
	public void ShowPromoPopup (string message) { Log ("promo code: " + message); }
	public void Check_MoreGamesLink () { Log ("more games"); }
	public void Call_FBLike () { Log ("like"); }
	public void Call_AchShow () { Log ("achievements"); }
	public void Call_LbShow () { Log ("leaderboard"); }
	public void Push_LB (int score) { Log ("score " + score); }
	public void AchievementSubmit (int id) { Log ("achievement " + id); }
	public void IngameAd (int level) { Log ("ad: level start " + level); }
	public void MenuAd (int level) { Log ("ad: menu"); }
	public void LevelCompAd (int level) { Log ("ad: level complete " + level); }
	public void LevelFailAd (int level) { Log ("ad: level fail " + level); }
	public void ShowToastMsg (string text) { Log ("toast: " + text); }
	public bool Check_DiscountPopUp () { return DiscountPopUp; }

	public void Call_RewardVideo (RewardType type)
	{
		Log ("video watched: " + type);
		iVideosWatched++;
		ExternalInterfaceHandler.Instance.OnVideoAdsViewSuccess (type);
	}

	public void Call_PuchaseCheck (int productIndex)
	{
		Log ("purchase " + AdsManager.Instance.productIds [productIndex].id + (isPaid ? ": paid" : ": not paid"));
		if (isPaid)
			ExternalInterfaceHandler.Instance.OnReturn ();
	}

	/// <summary>Tests only: the store answers paid from now on. No start, setting or host command calls this.</summary>
	public void AnswerPaidInTest ()
	{
		isPaid = true;
	}

	public void Call_FbShare ()
	{
		Log ("share");
		AdsManager.Instance.IsShared = true;
	}

	public void Call_Authenticate ()
	{
		PlayGameServicesHandler services = PlayGameServicesHandler.Instance;
		services.signedIn = !services.signedIn;
		Log (services.signedIn ? "signed in" : "signed out");
		if (services.signedIn)
			ExternalInterfaceHandler.Instance.OnSignedInResponse ();
		else
			ExternalInterfaceHandler.Instance.OnSignedOutResponse ();
	}
}

public class AdsManager : MonoBehaviour
{
	[System.Serializable]
	public class Product
	{
		public string id;
	}

	public static AdsManager Instance;
	public Product[] productIds = {
		new Product { id = "unlock_levels" }, new Product { id = "unlock_cars" }, new Product { id = "unlock_all" },
		new Product { id = "coins_1" }, new Product { id = "coins_2" }, new Product { id = "coins_3" },
		new Product { id = "coins_4" }, new Product { id = "coins_5" }, new Product { id = "discount" },
	};
	public bool IsRated, IsShared;
	public List<int> rateLevels = new List<int> { 3, 9 }, shareLevels = new List<int> { 5, 12 };
	public string rateMessage = "Enjoying the ride? Rate us!", shareMessage = "Share the ride with friends!";

	void Awake ()
	{
		Instance = this;
	}

	public void RateGame ()
	{
		Debug.Log ("SDK: rate");
		IsRated = true;
	}
}

public class PlayGameServicesHandler : MonoBehaviour
{
	public static PlayGameServicesHandler Instance;
	internal bool signedIn;

	void Awake ()
	{
		Instance = this;
	}

	public bool IsSignedIn ()
	{
		return signedIn;
	}
}

public class SocialButtonEvents : MonoBehaviour
{
	public static SocialButtonEvents Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void LikeGame () { Debug.Log ("SDK: social like page"); }
	public void InstaGame () { Debug.Log ("SDK: social instagram"); }
	public void Follow () { Debug.Log ("SDK: social follow"); }
	public void Subscribe () { Debug.Log ("SDK: social subscribe"); }
}
