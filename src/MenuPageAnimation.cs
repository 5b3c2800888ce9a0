/*
 * Animates a menu page in as a coroutine. It first hides every animated element, then grows the
 * title, scales the bottom items in one at a time, slides the top items and fades panels through
 * iTween value callbacks, and finally pops the play button. Only after all of that does it write
 * the passed state to StaticVariables.mGameState. The exit clears the title text and deactivates
 * the page after a quarter second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuPageAnimation : MonoBehaviour
{

	public Text txt_Title;
	public string str_Title ;
	public GameObject[] BottomMoveObjs ;
	public GameObject[] TopMoveObjs ;
	public GameObject btn_Play;
	public GameObject Title ;
	public GameObject TopFadeObj ;
	public CanvasGroup obj_CenterFade ;

	public iTween.EaseType mType = iTween.EaseType.linear ;

	/// <summary>
	/// Handlers keyed on the game state stay idle until the sequence ends, because the state is set
	/// last. For example, with a title, four bottom items and a play button, the wait is 0.1 +
	/// 4×0.12 + 0.5 + 0.35 = 1.43 seconds.
	/// </summary>
	public IEnumerator EntryAnimation(eGAMESTATE mState )
	{
		for(int i = 0; i < BottomMoveObjs.Length ; i++)
		{
			BottomMoveObjs[i].transform.localScale = Vector3.zero;
		}

		if(TopFadeObj)
		{
			// Alpha starts at 0 so the later 0-to-1 fade does not jump from full visibility.
			FadeTopObject(0);
		}

		if(Title)
		{
			Title.transform.localScale = Vector3.zero;
		}
		if( btn_Play ) {
			btn_Play.SetActive (false);
		}
		if(obj_CenterFade)
		{
			// iTween sends the tweened value to FadeCenterObject on this object every frame, so
			// the callback name must match that method.
			iTween.ValueTo(obj_CenterFade.gameObject,iTween.Hash("from",0f,"to",1f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeCenterObject","onupdatetarget",gameObject));
		}

		if( txt_Title ) {
			txt_Title.text = str_Title ;
		}

		if( Title )	{
			iTween.ScaleTo(Title,iTween.Hash("scale",Vector3.one,"time",0.15f,"easetype",mType,"islocal",true,"delay",0.5f));
			yield return new WaitForSeconds(0.1f);
		}

		for(int i = 0; i < BottomMoveObjs.Length ; i++)
		{
			iTween.ScaleTo(BottomMoveObjs[i],iTween.Hash("scale",Vector3.one,"time",0.25f,"easetype",mType,"islocal",true,"delay",0.5f));
			yield return new WaitForSeconds(0.12f);
		}

		for(int i = 0; i < TopMoveObjs.Length ; i++)
		{
			// The tween targets an absolute local y of 6 rather than an offset, so every top item
			// ends at the same height.
			iTween.MoveTo(TopMoveObjs[i],iTween.Hash("y",6,"time",0.25f,"easetype",mType,"islocal",true,"delay",0.5f));
		}
		if(TopFadeObj)
		{
			iTween.ValueTo(TopFadeObj.gameObject,iTween.Hash("from",0f,"to",1f,"time",0.5f,"easetype",iTween.EaseType.linear,"onupdate","FadeTopObject","onupdatetarget",gameObject));
		}

		yield return new WaitForSeconds(0.5f);

		if(btn_Play)
		{
			btn_Play.SetActive(true);
			iTween.PunchScale(btn_Play,iTween.Hash("amount",Vector3.one * 0.25f,"time",0.35f,"islocal",true,"easetype",iTween.EaseType.spring));
			yield return new WaitForSeconds(0.35f);
		}
		StaticVariables.mGameState = mState ;
	}

	public void FadeCenterObject(float Val)
	{
		obj_CenterFade.alpha = Val;
	}

	public void FadeTopObject(float Val)
	{
		TopFadeObj.GetComponent<CanvasGroup> ().alpha = Val;
	}

	public IEnumerator ExitAnimation()
	{
		if( txt_Title ) {
			txt_Title.text = string.Empty ;
		}

		yield return new WaitForSeconds(0.25f);
		gameObject.SetActive(false);
	}
}
