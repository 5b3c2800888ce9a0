/// <summary>
/// SoundsHandler indexes _BGSounds by this value, so the clips follow this order.
/// </summary>
public enum eBGSoundSource
{
	Menu,
	Theme1,
	Theme2,
	NOSound,
}
