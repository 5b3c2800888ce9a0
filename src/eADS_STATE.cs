/// <summary>
/// Names the moments passed to OnAdsRelatedCalls, such as a level failing.
/// </summary>
public enum eADS_STATE
{
	GamePlay,
	LevelComplete,
	LevelFailed,
	Menu,
}
