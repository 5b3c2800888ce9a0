using UnityEngine;
using UnityEngine.UI;

public class UpdateCoinCount : MonoBehaviour
{

	public Text _CoinText ;
	/// <summary>
	/// -1 never equals a real coin count, so the first Update always writes the label.
	/// </summary>
	int currentCoinVal = -1;
	// Use this for initialization
	void OnAwake ()
	{
		currentCoinVal = StaticVariables.iTotalCoins ;
		_CoinText.text = string.Empty + currentCoinVal;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		if (currentCoinVal != StaticVariables.iTotalCoins) {
			currentCoinVal = StaticVariables.iTotalCoins;
			_CoinText.text = string.Empty + currentCoinVal ;
		}

	}
}
