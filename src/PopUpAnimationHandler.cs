/*
 * Shrinks every listed object to zero and fades the centre group in. It then springs each object
 * back to full scale in turn and may set the game state. The exit fades the group out and
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PopUpAnimationHandler : MonoBehaviour
{
	public GameObject[] ScaleObjs ;
	public CanvasGroup obj_CenterFade ;

	public IEnumerator EntryAnimation(eGAMESTATE mState)
	{
		for(int i = 0; i < ScaleObjs.Length ; i++)
		{
			ScaleObjs[i].transform.localScale = Vector3.zero ;
		}

		if(obj_CenterFade)
		{
			iTween.ValueTo(obj_CenterFade.gameObject,iTween.Hash("from",0f,"to",1f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeCenterObject","onupdatetarget",gameObject));
			// Waits 0.4 s of the 0.5 s fade, so the scaling starts during the fade's tail.
			yield return new WaitForSeconds(0.4f);
		}
		for(int i = 0; i < ScaleObjs.Length ; i++)
		{
			iTween.ScaleTo(ScaleObjs[i],iTween.Hash("scale",Vector3.one,"time",0.25f,"easetype",iTween.EaseType.spring));
			yield return new WaitForSeconds(0.15f);
		}
		// Passing eGAMESTATE.None leaves the current game state untouched.
		if( mState != eGAMESTATE.None ) {
			StaticVariables.mGameState = mState ;
		}
	}

	public void FadeCenterObject(float Val)
	{
		obj_CenterFade.alpha = Val;
	}

	public IEnumerator ExitAnimation()
	{
		if(obj_CenterFade)
		{
			iTween.ValueTo(obj_CenterFade.gameObject,iTween.Hash("from",1f,"to",0f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeCenterObject","onupdatetarget",gameObject));
		}
		yield return new WaitForSeconds(0.5f);
		gameObject.SetActive(false);
	}
}
