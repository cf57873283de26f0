// Stand-in for iTween: MoveTo, ScaleTo, RotateTo, RotateAdd and ValueTo with a Hashtable of arguments
// (keys in any case: position/x/y/z, scale, rotation, amount, from/to, time, delay, islocal, looptype,
// onupdate(target), oncomplete(target/params)). Each tween is an iTween component on the object it moves,
// run by that object's frames; it ends on the final value and then sends oncomplete. Eases are all linear.
// Like iTween, a new move, scale or rotation replaces the running one of the same kind.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		easeInOutQuart,
		easeOutQuart,
		easeOutQuint,
		easeOutBack,
		easeOutElastic,
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong,
	}

	enum Kind
	{
		Move,
		Scale,
		Rotate,
		RotateAdd,
		Value,
	}

	Kind mKind;
	Hashtable mArgs;
	float mTime;
	float mDelay;
	float mPassed;
	bool mStarted;
	bool mStopped;
	bool mIsLocal;
	bool mReverse;
	LoopType mLoopType = LoopType.none;
	Vector3 mFrom;
	Vector3 mTo;
	Vector3 mAdded;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }

	// Turns by "amount" (degrees, local axes) over the time.
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }

	// Sends each value between "from" and "to" (a float or a Vector3) to the "onupdate" method.
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }

	// Ends every tween of the object where it is, without oncomplete.
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.mStopped = true;
			Destroy(tween);
		}
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null) return;
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		// A new move, scale or rotation ends the running one of the same kind on the object (value tweens run side by side).
		if (kind != Kind.Value)
		{
			foreach (iTween running in target.GetComponents<iTween>())
			{
				if (running.mKind != kind || running.mStopped) continue;
				running.mStopped = true;
				Destroy(running);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mArgs = clean;
		tween.mTime = tween.GetFloat("time", 1f);
		tween.mDelay = tween.GetFloat("delay", 0f);
		tween.mIsLocal = clean.Contains("islocal") && Convert.ToBoolean(clean["islocal"]);
		if (clean.Contains("looptype"))
		{
			object loop = clean["looptype"];
			tween.mLoopType = (loop is LoopType) ? (LoopType)loop : (LoopType)Enum.Parse(typeof(LoopType), loop.ToString(), true);
		}
	}

	float GetFloat(string key, float fallback)
	{
		return mArgs.Contains(key) ? Convert.ToSingle(mArgs[key]) : fallback;
	}

	// The value to reach: the whole vector under vectorKey, or the x/y/z keys over the start value.
	Vector3 GetTarget(string vectorKey, Vector3 start)
	{
		if (mArgs.Contains(vectorKey))
		{
			object v = mArgs[vectorKey];
			return (v is Transform) ? ((Transform)v).position : (Vector3)v;
		}
		return new Vector3(GetFloat("x", start.x), GetFloat("y", start.y), GetFloat("z", start.z));
	}

	Vector3 GetCurrent()
	{
		Transform t = transform;
		switch (mKind)
		{
		case Kind.Move: return mIsLocal ? t.localPosition : t.position;
		case Kind.Scale: return t.localScale;
		case Kind.Rotate: return mIsLocal ? t.localEulerAngles : t.eulerAngles;
		}
		return Vector3.zero;
	}

	void Begin()
	{
		mStarted = true;
		switch (mKind)
		{
		case Kind.Move:
			mFrom = GetCurrent();
			mTo = GetTarget("position", mFrom);
			break;
		case Kind.Scale:
			mFrom = GetCurrent();
			mTo = GetTarget("scale", mFrom);
			break;
		case Kind.Rotate:
			mFrom = GetCurrent();
			mTo = GetTarget("rotation", mFrom);
			// The shorter way round on each axis.
			mTo = new Vector3(mFrom.x + DeltaAngle(mFrom.x, mTo.x), mFrom.y + DeltaAngle(mFrom.y, mTo.y), mFrom.z + DeltaAngle(mFrom.z, mTo.z));
			break;
		case Kind.RotateAdd:
			mFrom = Vector3.zero;
			mTo = GetTarget("amount", Vector3.zero);
			mAdded = Vector3.zero;
			break;
		case Kind.Value:
			mFrom = ToVector(mArgs["from"]);
			mTo = ToVector(mArgs["to"]);
			break;
		}
	}

	static float DeltaAngle(float from, float to)
	{
		float d = (to - from) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	static Vector3 ToVector(object v)
	{
		return (v is Vector3) ? (Vector3)v : new Vector3(Convert.ToSingle(v), 0f, 0f);
	}

	void Update()
	{
		if (mStopped || mArgs == null) return;
		if (mDelay > 0f)
		{
			mDelay -= Time.deltaTime;
			if (mDelay > 0f) return;
		}
		if (!mStarted) Begin();
		mPassed += Time.deltaTime;
		float ratio = (mTime > 0f) ? Mathf.Clamp01(mPassed / mTime) : 1f;
		Apply(mReverse ? 1f - ratio : ratio);
		if (ratio < 1f) return;

		if (mLoopType == LoopType.none)
		{
			mStopped = true;
			Destroy(this);
		}
		else
		{
			mPassed = 0f;
			if (mLoopType == LoopType.pingPong) mReverse = !mReverse;
			else if (mKind == Kind.RotateAdd) mAdded = Vector3.zero;
		}
		if (mArgs.Contains("oncomplete"))
		{
			GameObject receiver = mArgs.Contains("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
			if (receiver != null) receiver.SendMessage((string)mArgs["oncomplete"], mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	void Apply(float ratio)
	{
		Vector3 v = mFrom + (mTo - mFrom) * ratio;
		Transform t = transform;
		switch (mKind)
		{
		case Kind.Move:
			if (mIsLocal) t.localPosition = v;
			else t.position = v;
			break;
		case Kind.Scale:
			t.localScale = v;
			break;
		case Kind.Rotate:
			if (mIsLocal) t.localEulerAngles = v;
			else t.eulerAngles = v;
			break;
		case Kind.RotateAdd:
			t.localEulerAngles = t.localEulerAngles + (v - mAdded);
			mAdded = v;
			break;
		case Kind.Value:
			if (mArgs.Contains("onupdate"))
			{
				GameObject receiver = mArgs.Contains("onupdatetarget") ? (GameObject)mArgs["onupdatetarget"] : gameObject;
				object value = (mArgs["from"] is Vector3) ? (object)v : (object)v.x;
				if (receiver != null) receiver.SendMessage((string)mArgs["onupdate"], value, SendMessageOptions.DontRequireReceiver);
			}
			break;
		}
	}
}
