/// <summary>
/// Names the effect sounds, from a button tap to the drone blast.
/// </summary>
public enum eEffectSoundSource
{
	Button,
	LevelFail,
	LevelComplete,
	DroneBlast,
}
