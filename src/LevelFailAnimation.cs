using System.Collections;

/// <summary>
/// The level fail panel: asks for the fail ad, then plays the pop-up entry, which sets the state.
/// </summary>
public class LevelFailAnimation : PopUpAnimation
{
	public IEnumerator EntryAnimation (eGAMESTATE mState)
	{
		ExternalInterfaceHandler.Instance.OnAdsRelatedCalls (eADS_STATE.LevelFailed);
		return OnEntryAnimation (mState);
	}
}
