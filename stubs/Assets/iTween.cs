// Stand-in for the iTween tweening script (a free asset that no registry serves): a small
// replacement written from its callers. Each call adds an iTween to its target that, after "delay",
// moves the value over "time" with the named ease, then removes itself and sends "oncomplete".
// Every caller moves and turns in local space ("islocal" true), so that is the only space here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeOutSine,
		easeInSine,
		easeOutBack,
		easeInBack,
		spring,
	}

	string mKind;
	Hashtable mArgs;
	float mStart, mTime;
	bool mBegun;
	Vector3 mFrom, mTo;
	float fFrom, fTo;

	public static Hashtable Hash (params object[] args)
	{
		Hashtable table = new Hashtable ();
		// An odd trailing argument is silently dropped here, while iTween's Hash logs an error and
		// returns null.
		for (int i = 0; i + 1 < args.Length; i += 2)
			table [args [i]] = args [i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) { Launch (target, "move", args); }
	public static void RotateTo (GameObject target, Hashtable args) { Launch (target, "rotate", args); }
	public static void ScaleTo (GameObject target, Hashtable args) { Launch (target, "scale", args); }
	public static void ValueTo (GameObject target, Hashtable args) { Launch (target, "value", args); }
	public static void ShakeScale (GameObject target, Hashtable args) { Launch (target, "shake", args); }
	public static void PunchScale (GameObject target, Hashtable args) { Launch (target, "punch", args); }

	static void Launch (GameObject target, string kind, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween> ();
		tween.mKind = kind;
		tween.mArgs = args;
		tween.mTime = args.ContainsKey ("time") ? Convert.ToSingle (args ["time"]) : 1f;
		tween.mStart = Time.time + (args.ContainsKey ("delay") ? Convert.ToSingle (args ["delay"]) : 0f);
	}

	void Update ()
	{
		if (Time.time + 1e-4f < mStart)
			return;
		if (!mBegun)
			Begin ();
		float t = mTime <= 0 ? 1 : Mathf.Clamp01 ((Time.time - mStart) / mTime);
		// A missing easetype means linear in this stub. iTween's default ease is easeOutExpo,
		// which this stub does not offer.
		float e = Ease (mArgs.ContainsKey ("easetype") ? (EaseType)mArgs ["easetype"] : EaseType.linear, t);
		Vector3 v = mFrom + (mTo - mFrom) * e;
		float decay = 1 - t;
		switch (mKind) {
		case "move":
			transform.localPosition = v;
			break;
		case "rotate":
			transform.localEulerAngles = v;
			break;
		case "scale":
			transform.localScale = v;
			break;
		case "shake":
			Vector3 a = (Vector3)mArgs ["amount"];
			transform.localScale = mFrom + new Vector3 (UnityEngine.Random.Range (-a.x, a.x), UnityEngine.Random.Range (-a.y, a.y), UnityEngine.Random.Range (-a.z, a.z)) * decay;
			break;
		case "punch":
			transform.localScale = mFrom + (Vector3)mArgs ["amount"] * ((float)Math.Sin (t * Math.PI * 4) * decay);
			break;
		case "value":
			GameObject target = mArgs.ContainsKey ("onupdatetarget") ? (GameObject)mArgs ["onupdatetarget"] : gameObject;
			target.SendMessage ((string)mArgs ["onupdate"], fFrom + (fTo - fFrom) * e);
			break;
		}
		if (t < 1)
			return;
		Destroy (this);
		if (mArgs.ContainsKey ("oncomplete")) {
			GameObject target = mArgs.ContainsKey ("oncompletetarget") ? (GameObject)mArgs ["oncompletetarget"] : gameObject;
			target.SendMessage ((string)mArgs ["oncomplete"]);
		}
	}

	void Begin ()
	{
		mBegun = true;
		switch (mKind) {
		case "move":
			mFrom = transform.localPosition;
			break;
		case "rotate":
			mFrom = transform.localEulerAngles;
			break;
		case "value":
			fFrom = Convert.ToSingle (mArgs ["from"]);
			fTo = Convert.ToSingle (mArgs ["to"]);
			break;
		default:
			mFrom = transform.localScale;
			break;
		}
		mTo = mArgs.ContainsKey ("scale") ? (Vector3)mArgs ["scale"] : mFrom;
		if (mArgs.ContainsKey ("x"))
			mTo.x = Convert.ToSingle (mArgs ["x"]);
		if (mArgs.ContainsKey ("y"))
			mTo.y = Convert.ToSingle (mArgs ["y"]);
		if (mArgs.ContainsKey ("z"))
			mTo.z = Convert.ToSingle (mArgs ["z"]);
		if (mKind == "rotate")
			// Turns the short way round.
			for (int i = 0; i < 3; i++) {
				float d = ((Get (mTo, i) - Get (mFrom, i)) % 360 + 540) % 360 - 180;
				mTo = Set (mTo, i, Get (mFrom, i) + d);
			}
		if (mKind == "shake" || mKind == "punch")
			mTo = mFrom;
	}

	static float Get (Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	static Vector3 Set (Vector3 v, int i, float f) { return new Vector3 (i == 0 ? f : v.x, i == 1 ? f : v.y, i == 2 ? f : v.z); }

	static float Ease (EaseType type, float t)
	{
		const float back = 1.70158f;
		switch (type) {
		case EaseType.easeOutSine:
			return (float)Math.Sin (t * Math.PI / 2);
		case EaseType.easeInSine:
			return 1 - (float)Math.Cos (t * Math.PI / 2);
		case EaseType.easeOutBack:
			float u = t - 1;
			return u * u * ((back + 1) * u + back) + 1;
		case EaseType.easeInBack:
			return t * t * ((back + 1) * t - back);
		case EaseType.spring:
			// A damped swing about the end value: 0 at the start, exactly 1 at the end.
			return 1 - (float)(Math.Cos (t * Math.PI * 4.5) * Math.Exp (-6 * t));
		default:
			return t;
		}
	}
}
