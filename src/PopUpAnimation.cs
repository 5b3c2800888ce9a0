/*
 * Slides a popup's centre panel from its start height down to local y 0 while fading its backing
 * group in, then spreads two side pieces outward and widens a scaling piece. The start height is
 * captured in Awake so the exit can return the panel there. The exit runs the steps in reverse and
 * deactivates the object. The entry publishes the passed state only after every step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PopUpAnimation : MonoBehaviour
{
	public GameObject obj_FadeObj ;
	public GameObject obj_MoveCenterObject ;
	public GameObject obj_Eagle_Left , obj_Eagle_Right , obj_ScalingObj ;

	public float xEagleMovePos = 230;
	/// <summary>
	/// Local y of the centre object as it was in Awake; the exit slides it back to this height.
	/// </summary>
	private float yPosStart;
    // Use this for initialization
	void Awake()
	{
		yPosStart = obj_MoveCenterObject.transform.localPosition.y;
	}

	public IEnumerator OnEntryAnimation(eGAMESTATE mState,float delayTime = 0)
	{	
		// Alpha is reset before the optional delay, so the panel stays invisible while waiting.
		obj_FadeObj.GetComponent<CanvasGroup>().alpha = 0;
		yield return new WaitForSeconds(delayTime);
		iTween.ValueTo(obj_FadeObj,iTween.Hash("from",0f,"to",1f,"time",0.15f,"easetype",iTween.EaseType.easeOutSine,"onupdate","OnValueChangeFillAmount","onupdatetarget",gameObject));

		iTween.MoveTo(obj_MoveCenterObject , iTween.Hash ("y", 0 , "time", 0.5f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
		// Waits slightly past the 0.5 second slide, so the side pieces open only after the panel
		// has settled.
		yield return new WaitForSeconds(0.55f);

		// Mirrored targets: with the default 230, the left piece goes to x -230 and the right to x
		// 230.
		iTween.MoveTo(obj_Eagle_Left , iTween.Hash ("x", -xEagleMovePos , "time", 0.1f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
		iTween.MoveTo(obj_Eagle_Right , iTween.Hash ("x", xEagleMovePos , "time", 0.1f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
		iTween.ScaleTo(obj_ScalingObj , iTween.Hash ("x", 1 , "time", 0.1f, "easetype", iTween.EaseType.easeOutBack, "islocal", true));
		yield return new WaitForSeconds(0.15f);
		StaticVariables.mGameState = mState ;
	}

	public void OnValueChangeFillAmount(float val)
	{
		obj_FadeObj.GetComponent<CanvasGroup> ().alpha = val;
	}

	public IEnumerator OnExitAnimation(float delayTime = 0f)
	{
		// The exit takes 0.2 + 0.4 + 0.15 = 0.75 seconds before deactivation: side pieces close
		// first, then the panel slides back, then the fade runs.
		iTween.MoveTo(obj_Eagle_Left , iTween.Hash ("x", 0 , "time", 0.15f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		iTween.MoveTo(obj_Eagle_Right , iTween.Hash ("x", 0 , "time", 0.15f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		iTween.ScaleTo(obj_ScalingObj , iTween.Hash ("x", 0 , "time", 0.15f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		yield return new WaitForSeconds(0.20f);
		iTween.MoveTo(obj_MoveCenterObject , iTween.Hash ("y", yPosStart , "time", 0.4f, "easetype", iTween.EaseType.easeInBack, "islocal", true));
		yield return new WaitForSeconds(0.4f);

		iTween.ValueTo(obj_FadeObj,iTween.Hash("from",1f,"to",0f,"time",0.15f,"easetype",iTween.EaseType.easeInSine,"onupdate","OnValueChangeFillAmount","onupdatetarget",gameObject));
		yield return new WaitForSeconds(0.15f);
		gameObject.SetActive(false);
	}
}
