/*
 * Plays the end-of-level camera moves with iTween in the object's local space and triggers the
 * matching sound effect through SoundsHandler when one exists.
 */
using UnityEngine;

public class CameraRotationScripts : MonoBehaviour {

    public void OnLevelFailed()
    {
        iTween.MoveTo(gameObject, iTween.Hash("z", 4, "islocal", true, "time", 10f, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(gameObject, iTween.Hash("y", -175, "islocal", true, "time", 10f, "easetype", iTween.EaseType.linear));
        // Invoke finds the method by name, so the fail sound plays 2 s into the 10 s move;
        // renaming SoundCheck silently drops it.
        Invoke("SoundCheck",2f);
        
    }

    void SoundCheck()
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.LevelFail);
        }     
    }

    
    public void OnLevelComplete()
    {
        if (SoundsHandler.Instance)
        {
            SoundsHandler.Instance.OnPlayEffect(eEffectSoundSource.LevelComplete);
        }        
        iTween.MoveTo(gameObject, iTween.Hash("z", -8, "y", 4f, "islocal", true, "time", 3f, "easetype", iTween.EaseType.linear));
    }
    
}
