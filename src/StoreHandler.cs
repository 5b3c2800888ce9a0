/*
 * Fills the store's price and coin labels each time the store object is enabled. Price strings
 * come from ExternalInterfaceHandler by product index, and coin amounts come from StaticVariables.
 * Each label is optional, and a missing reference is simply skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreHandler : MonoBehaviour
{
	public Text txt_Buy1;
	public Text txt_Buy2;
	public Text txt_Buy3;
	public Text txt_Buy4;
	public Text txt_Buy5;
	public Text txt_UnlockLevels;
	public Text txt_UpgradeComplete;
	public Text txt_UnlockAll ;

	public Text txt_Coin1;
	public Text txt_Coin2;
	public Text txt_Coin3;
	public Text txt_Coin4;
	public Text txt_Coin5;
	public Text txt_VideoCoins;

	public GameObject btn_UnlockLevels ;
	public GameObject btn_Upgrades ;
	public GameObject btn_UnlockAll ;
	/// <summary>
	/// Runs on every enable, so reopening the store refreshes all text from the current values.
	/// </summary>
	void OnEnable()
	{
		SetValues ();
	}

	void SetValues()
	{
		if( txt_Buy1 ) {
			// Indices 3 to 7 feed the five buy labels, and 0 to 2 feed the unlock-levels, upgrade
			// and unlock-all labels. If the product order behind getStringForBuyButtons changes,
			// these numbers must change with it.
			txt_Buy1.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (3);
		}
		if( txt_Buy2 ) {
			txt_Buy2.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (4);
		}
		if( txt_Buy3 ) {
			txt_Buy3.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (5);
		}
		if( txt_Buy4 ) {
			txt_Buy4.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (6);
		}
		if( txt_Buy5 ) {
			txt_Buy5.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (7);
		}

		if ( txt_UnlockLevels ) {
			txt_UnlockLevels.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (0);
		}
		if ( txt_UpgradeComplete ) {
			txt_UpgradeComplete.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (1);
		}
		if ( txt_UnlockAll ) {
			txt_UnlockAll.text = string.Empty + ExternalInterfaceHandler.Instance.getStringForBuyButtons (2);
		}


		// Prepending string.Empty turns the integer coin amount into its text.
		if( txt_Coin1 ) {
			txt_Coin1.text = string.Empty + StaticVariables.iCoin_Shop1;
		}
		if( txt_Coin2 ) {
			txt_Coin2.text = string.Empty + StaticVariables.iCoin_Shop2;
		}
		if( txt_Coin3 ) {
			txt_Coin3.text = string.Empty + StaticVariables.iCoin_Shop3;
		}
		if( txt_Coin4 ) {
			txt_Coin4.text = string.Empty + StaticVariables.iCoin_Shop4;
		}
		if( txt_Coin5 ) {
			txt_Coin5.text = string.Empty + StaticVariables.iCoin_Shop5;
		}
		if (txt_VideoCoins) {
			txt_VideoCoins.text = string.Empty + StaticVariables.iCoin_ShopVideo;
		}
	}
}
