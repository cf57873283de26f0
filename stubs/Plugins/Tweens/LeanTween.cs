// Stand-in for LeanTween: tweens of a value, a position or a scale over time, run each frame by one
// hidden "~LeanTween" object, each ending on its final value and then calling its onComplete.
// All eases are linear here, except easeShake, which swings out and comes back to the start.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
	linear,
	easeInSine,
	easeInQuart,
	easeOutQuart,
	easeInQuint,
	easeInElastic,
	easeShake,
}

public class LeanTween : MonoBehaviour
{
	static LeanTween sRunner;
	static List<LTDescr> sTweens = new List<LTDescr>();

	// A tween of a plain number: setOnUpdate receives each new value.
	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return Add(new LTDescr(LTDescr.Kind.Value, gameObject, time, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f)));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(LTDescr.Kind.MoveLocalX, gameObject, time, Vector3.zero, new Vector3(to, 0f, 0f)));
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(LTDescr.Kind.MoveLocalY, gameObject, time, Vector3.zero, new Vector3(to, 0f, 0f)));
	}

	// To a world position.
	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(LTDescr.Kind.Move, gameObject, time, Vector3.zero, to));
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		return Add(new LTDescr(LTDescr.Kind.Scale, gameObject, time, Vector3.zero, to));
	}

	public static LTDescr scaleY(GameObject gameObject, float to, float time)
	{
		return Add(new LTDescr(LTDescr.Kind.ScaleY, gameObject, time, Vector3.zero, new Vector3(to, 0f, 0f)));
	}

	// Calls callback once delayTime has passed.
	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		return Add(new LTDescr(LTDescr.Kind.Delay, gameObject, delayTime, Vector3.zero, Vector3.zero)).setOnComplete(callback);
	}

	static LTDescr Add(LTDescr tween)
	{
		if (sRunner == null)
		{
			sRunner = new GameObject("~LeanTween").AddComponent<LeanTween>();
		}
		sTweens.Add(tween);
		return tween;
	}

	void Update()
	{
		if (sRunner != this) return;
		foreach (LTDescr tween in sTweens.ToArray())
		{
			if (tween.Step(Time.deltaTime)) sTweens.Remove(tween);
		}
	}
}

public class LTDescr
{
	internal enum Kind
	{
		Value,
		MoveLocalX,
		MoveLocalY,
		Move,
		Scale,
		ScaleY,
		Delay,
	}

	Kind mKind;
	GameObject mTarget;
	float mTime;
	float mPassed;
	bool mStarted;
	Vector3 mFrom;
	Vector3 mTo;
	LeanTweenType mEase = LeanTweenType.linear;
	int mPasses = 1;
	Action<float> mOnUpdate;
	Action mOnComplete;

	internal LTDescr(Kind kind, GameObject target, float time, Vector3 from, Vector3 to)
	{
		mKind = kind;
		mTarget = target;
		mTime = time;
		mFrom = from;
		mTo = to;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		mEase = easeType;
		return this;
	}

	// Each pass starts again from the start value.
	public LTDescr setLoopClamp()
	{
		return this;
	}

	// How many passes to run; below 0 without end.
	public LTDescr setRepeat(int repeat)
	{
		mPasses = repeat;
		return this;
	}

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		mOnUpdate = onUpdate;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		mOnComplete = onComplete;
		return this;
	}

	// One frame; true when the tween is over (finished, or its object is gone).
	internal bool Step(float deltaTime)
	{
		if (mTarget == null) return true;
		if (!mStarted)
		{
			mStarted = true;
			Transform t = mTarget.transform;
			switch (mKind)
			{
			case Kind.MoveLocalX: mFrom = new Vector3(t.localPosition.x, 0f, 0f); break;
			case Kind.MoveLocalY: mFrom = new Vector3(t.localPosition.y, 0f, 0f); break;
			case Kind.Move: mFrom = t.position; break;
			case Kind.Scale: mFrom = t.localScale; break;
			case Kind.ScaleY: mFrom = new Vector3(t.localScale.y, 0f, 0f); break;
			}
		}
		mPassed += deltaTime;
		float ratio = (mTime > 0f) ? Mathf.Clamp01(mPassed / mTime) : 1f;
		Apply(ratio);
		if (ratio < 1f) return false;
		if (mPasses < 0 || --mPasses > 0)
		{
			mPassed = 0f;
			return false;
		}
		if (mOnComplete != null) mOnComplete();
		return true;
	}

	void Apply(float ratio)
	{
		if (mKind == Kind.Delay) return;
		float eased = (mEase == LeanTweenType.easeShake) ? Mathf.Sin(ratio * Mathf.PI) : ratio;
		Vector3 v = mFrom + (mTo - mFrom) * eased;
		Transform t = mTarget.transform;
		switch (mKind)
		{
		case Kind.Value:
			if (mOnUpdate != null) mOnUpdate(v.x);
			break;
		case Kind.MoveLocalX:
			t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z);
			break;
		case Kind.MoveLocalY:
			t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z);
			break;
		case Kind.Move:
			t.position = v;
			break;
		case Kind.Scale:
			t.localScale = v;
			break;
		case Kind.ScaleY:
			t.localScale = new Vector3(t.localScale.x, v.x, t.localScale.z);
			break;
		}
	}
}
