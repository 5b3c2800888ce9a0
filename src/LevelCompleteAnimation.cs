using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The level complete panel: credits the coins collected in the level, unlocks the next level, and
/// plays the pop-up entry, which sets the state.
/// </summary>
public class LevelCompleteAnimation : PopUpAnimation
{
	public Text txt_Rewards;

	public IEnumerator EntryAnimation (eGAMESTATE mState)
	{
		ExternalInterfaceHandler.Instance.OnAdsRelatedCalls (eADS_STATE.LevelComplete);
		StaticVariables.iTotalCoins += UIHandler.Instance.iTotalExtraRewards;
		txt_Rewards.text = string.Empty + UIHandler.Instance.iTotalExtraRewards;
		// Only finishing the newest unlocked level opens another one.
		if (StaticVariables.iSelectedLevel == StaticVariables.iUnlockedLevels && StaticVariables.iUnlockedLevels < StaticVariables.iTotalLevels) {
			StaticVariables.iUnlockedLevels++;
		}
		return OnEntryAnimation (mState);
	}

	/// <summary>
	/// The reward video pays the level's coins a second time.
	/// </summary>
	public void Video2XRewards ()
	{
		StaticVariables.iTotalCoins += UIHandler.Instance.iTotalExtraRewards;
		txt_Rewards.text = string.Empty + UIHandler.Instance.iTotalExtraRewards * 2;
	}
}
