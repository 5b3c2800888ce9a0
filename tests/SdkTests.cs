using System.Linq;
using UnityEngine.UI;
using Xunit;

public class SdkTests : GameTest
{
	const string ToMenu = "wait 3/click DiscountClose/wait 1";

	static string[] Lines (string output, string start)
	{
		// Trims each line before matching so indentation or carriage returns do not hide a prefix.
		return output.Split ('\n').Select (l => l.Trim ()).Where (l => l.StartsWith (start)).ToArray ();
	}

	[Fact]
	public void EachBuyButtonSendsItsProductAndUnpaidChangesNothing ()
	{
		string output = Run ("wait 3/click Discount/click DiscountClose/wait 1/click Shop/wait 2/click Buy1/click Buy2/click Buy3/click Buy4/click Buy5"
			+ "/click Back/wait 2/click Store/wait 2/click UnlockLevels/click UpgradeAll/click UnlockAll/click Back/wait 2"
			+ "/click Play/wait 2/click UnlockLevels/level 1/wait 2/click UnlockCars");
		// Order matters: the pop-up discount first, then five shop packs, the three store buttons,
		// and the level and car page buttons last.
		string[] products = { "discount", "coins_1", "coins_2", "coins_3", "coins_4", "coins_5", "unlock_levels", "unlock_cars", "unlock_all", "unlock_levels", "unlock_cars" };
		Assert.Equal (products.Select (p => "SDK: purchase " + p + ": not paid"), Lines (output, "SDK: purchase"));
		Assert.Equal (100, StaticVariables.iTotalCoins);
		Assert.Equal (1, StaticVariables.iUnlockedLevels);
		Assert.Equal ("1000000", StaticVariables.strUnlockedCars);
		Assert.Empty (Lines (output, "SDK: toast"));
	}

	[Fact]
	public void PaidPurchasesCreditCoinsAndUnlocksAndHideSpentButtons ()
	{
		MyAdsManager.myScript.AnswerPaidInTest ();
		string output = Run (ToMenu + "/click Shop/wait 2/click Buy1/click Buy5");
		// Paid packs 1 and 5 add 5000 and 110500 to 100, giving 115600.
		Assert.Equal (100 + 5000 + 110500, StaticVariables.iTotalCoins);
		Assert.Contains ("SDK: toast: Congratulations! 5000 Cash added Successfully!", output);
		Run ("click Back/wait 2/click Store/wait 2/click UnlockLevels");
		Assert.Equal (20, StaticVariables.iUnlockedLevels);
		Assert.False (MenuHandler.Instance.btn_UnlockLevel_LS.activeSelf);
		Assert.False (MenuHandler.Instance.btn_UnlockLevel_Store.activeSelf);
		// UnlockAll stays shown after levels are bought and hides only once the cars are upgraded
		// too.
		Assert.True (MenuHandler.Instance.btn_UnlockAll.activeSelf);
		Run ("click UpgradeAll");
		Assert.Equal ("1111111", StaticVariables.strUnlockedCars);
		Assert.False (MenuHandler.Instance.btn_UpgradeAll_CS.activeSelf);
		Assert.False (MenuHandler.Instance.btn_UpgradeAll_Store.activeSelf);
		Assert.False (MenuHandler.Instance.btn_UnlockAll.activeSelf);
	}

	[Fact]
	public void PaidDiscountUnlocksAllAndClosesItsPopUp ()
	{
		MyAdsManager.myScript.AnswerPaidInTest ();
		Run ("wait 3");
		Assert.True (MenuHandler.Instance.obj_Discount.activeSelf);
		Run ("click Discount");
		Assert.Equal (20, StaticVariables.iUnlockedLevels);
		Assert.Equal ("1111111", StaticVariables.strUnlockedCars);
		Assert.False (MenuHandler.Instance.obj_Discount.activeSelf);
	}

	[Fact]
	public void ShopVideoAddsCoinsAndFree500OnlyAsksForTheCoinVideo ()
	{
		// Free500 on the menu only asks for the coin video and credits nothing. The shop video
		// credits 1000, reaching 1100, and both count as watched videos.
		string output = Run (ToMenu + "/click Free500");
		Assert.Contains ("SDK: video watched: Coins", output);
		Assert.Equal (100, StaticVariables.iTotalCoins);
		output = Run ("click Shop/wait 2/click WatchVideo");
		Assert.Equal (1100, StaticVariables.iTotalCoins);
		Assert.Equal (2, MyAdsManager.myScript.iVideosWatched);
		Assert.Contains ("SDK: toast: Congratulations! 1000 Cash added Successfully!", output);
	}

	[Fact]
	public void FreeCashButtonsCallTheSocialLinkAndHideForGood ()
	{
		string output = Run ("wait 3/click Play/wait 2/level 1/wait 2/click FreeCash/wait 2/click FB/click Tweet/click Insta/click YouTube");
		Assert.Equal (new [] { "SDK: social like page", "SDK: social follow", "SDK: social instagram", "SDK: social subscribe" }, Lines (output, "SDK: social"));
		foreach (string button in new [] { "obj_BtnFB", "obj_BtnTweet", "obj_BtnInsta", "obj_BtnYoutube" })
			Assert.Null (Active (button));
		// After a scene reload the social buttons stay hidden, so their hiding persists beyond the
		// page.
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MenuScene");
		Run ("wait 3/click Play/wait 2/level 1/wait 2/click FreeCash/wait 2");
		Assert.NotNull (Active ("obj_FreeCash"));
		Assert.False (MenuHandler.Instance.obj_BtnFB.activeSelf);
		Assert.False (MenuHandler.Instance.obj_BtnYoutube.activeSelf);
	}

	[Fact]
	public void RatingHidesTheRateButtonAndTheMenuAnswersAgain ()
	{
		Run (ToMenu + "/click Rate/wait 2");
		Assert.Equal (eGAMESTATE.Rate, StaticVariables.mGameState);
		// Rating goes through two pages, hides the rate button, returns to the menu, and the next
		// click still opens Settings.
		Run ("click Rate1/wait 2/click Rate2/wait 1.5");
		Assert.True (AdsManager.Instance.IsRated);
		Assert.False (MenuHandler.Instance.btn_Rate.activeSelf);
		Assert.Equal (eGAMESTATE.Menu, StaticVariables.mGameState);
		Run ("click Settings/wait 2");
		Assert.Equal (eGAMESTATE.Settings, StaticVariables.mGameState);
	}

	[Theory]
	[InlineData ("click Cancel1")]
	[InlineData ("click Rate1/wait 2/click Cancel2")]
	public void RateCancelClosesAndTheMenuAnswersAgain (string cancel)
	{
		// Cancelling from either rate page closes both pages without rating, and the menu still
		// answers clicks.
		Run (ToMenu + "/click Rate/wait 2/" + cancel + "/wait 1");
		Assert.Null (Active ("obj_Rate1"));
		Assert.Null (Active ("obj_Rate2"));
		Assert.False (AdsManager.Instance.IsRated);
		Run ("click Settings/wait 2");
		Assert.Equal (eGAMESTATE.Settings, StaticVariables.mGameState);
	}

	[Fact]
	public void DiscountPopUpOpensAtMenuStartWithItsPrices ()
	{
		// The pop-up opens between 0.9 and 1.1 s. On reload it shows the prices stored under the
		// discount and unlock_all keys.
		Run ("wait 0.9");
		Assert.Null (Active ("obj_Discount"));
		Run ("wait 0.2");
		Assert.NotNull (Active ("obj_Discount"));
		Assert.Equal (MyAdsManager.myScript.TextMsg_Discount, Find<Text> ("txt_Discount").text);
		UnityEngine.PlayerPrefs.SetString ("discount", "$0.99");
		UnityEngine.PlayerPrefs.SetString ("unlock_all", "$4.99");
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MenuScene");
		Run ("wait 1.5");
		Assert.Equal ("$0.99", Find<Text> ("txt_NewPrice").text);
		Assert.Equal ("$4.99", Find<Text> ("txt_oldPrice").text);
		Run ("click DiscountClose");
		Assert.Null (Active ("obj_Discount"));
	}

	[Theory]
	[InlineData (20, "1111111", false, false)]
	[InlineData (20, "1011111", false, true)]
	[InlineData (1, "1000000", true, false)]
	public void DiscountPopUpOpensOnlyWhileSomethingIsLockedAtMenuStart (int levels, string cars, bool fromLevel, bool opens)
	{
		// The first menu is allowed to start before the statics change, so the reload reads them.
		// Everything unlocked or arriving from a level keeps the pop-up closed, while one locked
		// car opens it.
		Run ("wait 0.1");
		StaticVariables.iUnlockedLevels = levels;
		StaticVariables.strUnlockedCars = cars;
		StaticVariables.b_isShowLevelSelection = fromLevel;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("MenuScene");
		Run ("wait 2");
		Assert.Equal (opens, MenuHandler.Instance.obj_Discount.activeSelf);
	}

	[Fact]
	public void SignInLabelFollowsTheSignIn ()
	{
		// The sign-in label is empty until between 0.4 and 0.6 s, then each click toggles between
		// Sign In and Sign Out.
		Run ("wait 0.4");
		Assert.Equal ("", MenuHandler.Instance.txt_SignIn.text);
		Run ("wait 0.2");
		Assert.Equal ("Sign In", MenuHandler.Instance.txt_SignIn.text);
		Run (ToMenu + "/click SignIn");
		Assert.Equal ("Sign Out", MenuHandler.Instance.txt_SignIn.text);
		Assert.True (PlayGameServicesHandler.Instance.IsSignedIn ());
		Run ("click SignIn");
		Assert.Equal ("Sign In", MenuHandler.Instance.txt_SignIn.text);
	}

	[Fact]
	public void OtherSdkCallsAndAdsReachTheSdk ()
	{
		string output = Run (ToMenu + "/click LB/click Ach/click MG/click Settings/wait 2/click Promo/click Back/wait 2/click Play/wait 2/level 1/wait 2/click Play/wait 3/click Ok/gas/trigger EndPoint/wait 3/click Like/click Share");
		foreach (string call in new [] { "ad: menu", "leaderboard", "achievements", "more games", "promo code", "ad: level start 1", "ad: level complete 1", "like", "share" })
			Assert.Contains ("SDK: " + call, output);
		Assert.True (AdsManager.Instance.IsShared);
		// Retrying and then breaking the chain reports the level fail ad for level 1.
		output = Run ("click Retry/wait 0.1/wait 3/click Play/wait 3/break/wait 3");
		Assert.Contains ("SDK: ad: level fail 1", output);
	}
}
