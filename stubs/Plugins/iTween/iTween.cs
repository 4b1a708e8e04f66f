// Stand-in for the iTween plug-in: each MoveTo/MoveBy/ScaleTo/ScaleBy/RotateTo/RotateBy call adds an
// iTween component to the target that waits `delay` seconds, then animates over `time` seconds
// (default 1) with the ease type (default easeOutExpo), frame by frame with Time.deltaTime
// (Time.unscaledDeltaTime with "ignoretimescale"), sets the exact end value and removes itself.
// Several tweens on one object run side by side, each touching only the axes it was given (the
// real plug-in's cancelling of a running tween of the same kind is not reproduced). Arguments
// read: x, y, z, position, path, scale, rotation, amount, time, delay, easetype, ignoretimescale,
// islocal (and space "Self" for MoveBy).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		linear,
		spring,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInElastic,
		easeOutElastic,
		easeInOutElastic,
		punch,
	}

	enum Kind { MoveTo, MoveToPath, MoveBy, ScaleTo, ScaleBy, RotateTo, RotateBy }

	// Frames of fixed length rarely add up to a duration exactly in floating point; this much short
	// of a boundary counts as having reached it.
	const double Epsilon = 1e-5;

	/// <summary>"move", "scale" or "rotate".</summary>
	public string type;
	/// <summary>"to" or "by".</summary>
	public string method;
	public float time = 1f;
	public float delay;
	public EaseType easeType = EaseType.easeOutExpo;
	public bool ignoreTimeScale;
	public bool isLocal;
	/// <summary>True once the delay is over and the values are moving.</summary>
	public bool isRunning;

	Kind mKind;
	Hashtable mArgs;
	double mElapsed;
	bool mDone;
	bool[] mAxes = new bool[3];
	Vector3 mFrom;
	Vector3 mTo;
	Vector3 mApplied;
	Vector3[] mPath;
	float[] mPathLength;

	//----------------------------------------
	//  The calls

	/// <summary>Pairs of name and value into a Hashtable ("x", 1f, "time", 2f, ...).</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args == null) return table;
		if (args.Length % 2 != 0) Debug.LogError("iTween.Hash: an odd number of arguments; the last one is ignored");
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves to a world position (x, y, z or position; "islocal" for the local position), or along "path".</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Hashtable a = Clean(args);
		Launch(target, a, a.ContainsKey("path") ? Kind.MoveToPath : Kind.MoveTo);
	}

	/// <summary>Moves by x, y, z (or amount) from where the object is when the tween starts.</summary>
	public static void MoveBy(GameObject target, Hashtable args)
	{
		Launch(target, Clean(args), Kind.MoveBy);
	}

	/// <summary>Scales to x, y, z (or scale) of the local scale; axes not given keep their value.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, Clean(args), Kind.ScaleTo);
	}

	/// <summary>Multiplies the local scale by x, y, z (or amount) as it is when the tween starts.</summary>
	public static void ScaleBy(GameObject target, Hashtable args)
	{
		Launch(target, Clean(args), Kind.ScaleBy);
	}

	/// <summary>Turns the local Euler angles to x, y, z (or rotation) in degrees, counting whole turns (z 720 is two turns from 0).</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, Clean(args), Kind.RotateTo);
	}

	/// <summary>Turns by x, y, z (or amount) whole turns (as in iTween, 1 is 360 degrees), about the object's own axes.</summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		Launch(target, Clean(args), Kind.RotateBy);
	}

	/// <summary>Stops and removes every tween on the object, leaving the values where they are.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.mDone = true;
			Destroy(tween);
		}
	}

	static Hashtable Clean(Hashtable args)
	{
		Hashtable clean = new Hashtable();
		if (args == null) return clean;
		foreach (DictionaryEntry e in args)
			if (e.Key != null) clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return clean;
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null) return;
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args);
	}

	void Setup(Kind kind, Hashtable args)
	{
		mKind = kind;
		mArgs = args;
		switch (kind)
		{
			case Kind.MoveTo: case Kind.MoveToPath: type = "move"; method = "to"; break;
			case Kind.MoveBy: type = "move"; method = "by"; break;
			case Kind.ScaleTo: type = "scale"; method = "to"; break;
			case Kind.ScaleBy: type = "scale"; method = "by"; break;
			case Kind.RotateTo: type = "rotate"; method = "to"; break;
			case Kind.RotateBy: type = "rotate"; method = "by"; break;
		}
		time = Mathf.Max(0f, GetFloat("time", 1f));
		delay = Mathf.Max(0f, GetFloat("delay", 0f));
		ignoreTimeScale = GetBool("ignoretimescale", false);
		isLocal = GetBool("islocal", false) || (args.ContainsKey("space") && string.Equals(Convert.ToString(args["space"]), "Self", StringComparison.OrdinalIgnoreCase));
		if (args.ContainsKey("easetype"))
		{
			object e = args["easetype"];
			if (e is EaseType) easeType = (EaseType)e;
			else if (e != null && Enum.TryParse(e.ToString(), true, out EaseType parsed)) easeType = parsed;
		}
	}

	//----------------------------------------
	//  Running

	void Update()
	{
		if (mDone) return;
		mElapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!isRunning)
		{
			if (mElapsed < delay - Epsilon) return;
			Begin();
			isRunning = true;
		}

		double run = mElapsed - delay;
		if (run >= time - Epsilon)
		{
			Apply(1f, true);
			mDone = true;
			Destroy(this);
			return;
		}
		Apply(Ease(easeType, (float)(run / time)), false);
	}

	void Begin()
	{
		Transform t = transform;
		switch (mKind)
		{
			case Kind.MoveTo:
				mFrom = isLocal ? t.localPosition : t.position;
				mTo = Target("position", mFrom, isLocal ? 1 : 0);
				break;
			case Kind.MoveToPath:
				BeginPath();
				break;
			case Kind.MoveBy:
			case Kind.RotateBy:
				mTo = Target("amount", Vector3.zero, -1);
				if (mKind == Kind.RotateBy) mTo *= 360f;
				mApplied = Vector3.zero;
				break;
			case Kind.ScaleTo:
				mFrom = t.localScale;
				mTo = Target("scale", mFrom, 2);
				break;
			case Kind.ScaleBy:
				mFrom = t.localScale;
				mTo = Vector3.Scale(mFrom, Target("amount", Vector3.one, -1));
				break;
			case Kind.RotateTo:
				mFrom = t.localEulerAngles;
				mTo = Target("rotation", mFrom, 3);
				break;
		}
	}

	/// <summary>
	/// The end vector: the whole-vector argument (a Vector3, or a Transform whose world position (0),
	/// local position (1), local scale (2) or local Euler angles (3) is taken), then x, y and z on
	/// top; records which axes were given.
	/// </summary>
	Vector3 Target(string vectorKey, Vector3 start, int transformPart)
	{
		Vector3 v = start;
		mAxes[0] = mAxes[1] = mAxes[2] = false;
		if (mArgs.ContainsKey(vectorKey))
		{
			object o = mArgs[vectorKey];
			if (o is Vector3) v = (Vector3)o;
			else if (o is Vector2) v = new Vector3(((Vector2)o).x, ((Vector2)o).y, start.z);
			else if (o is Transform)
			{
				Transform src = (Transform)o;
				switch (transformPart)
				{
					case 0: v = src.position; break;
					case 1: v = src.localPosition; break;
					case 2: v = src.localScale; break;
					default: v = src.localEulerAngles; break;
				}
			}
			mAxes[0] = mAxes[1] = mAxes[2] = true;
		}
		if (mArgs.ContainsKey("x")) { v.x = GetFloat("x", v.x); mAxes[0] = true; }
		if (mArgs.ContainsKey("y")) { v.y = GetFloat("y", v.y); mAxes[1] = true; }
		if (mArgs.ContainsKey("z")) { v.z = GetFloat("z", v.z); mAxes[2] = true; }
		return v;
	}

	void BeginPath()
	{
		object o = mArgs["path"];
		Vector3[] points = null;
		if (o is Vector3[]) points = (Vector3[])((Vector3[])o).Clone();
		else if (o is Transform[])
		{
			Transform[] ts = (Transform[])o;
			points = new Vector3[ts.Length];
			for (int i = 0; i < ts.Length; ++i) points[i] = isLocal ? ts[i].localPosition : ts[i].position;
		}
		if (points == null || points.Length == 0)
		{
			Vector3 here = isLocal ? transform.localPosition : transform.position;
			points = new[] { here };
		}
		mPath = points;
		mPathLength = new float[points.Length];
		for (int i = 1; i < points.Length; ++i)
			mPathLength[i] = mPathLength[i - 1] + Vector3.Distance(points[i - 1], points[i]);
		mAxes[0] = mAxes[1] = mAxes[2] = true;
	}

	void Apply(float e, bool end)
	{
		Transform t = transform;
		switch (mKind)
		{
			case Kind.MoveTo:
				if (isLocal) t.localPosition = Mix(t.localPosition, end ? mTo : Lerp(mFrom, mTo, e));
				else t.position = Mix(t.position, end ? mTo : Lerp(mFrom, mTo, e));
				break;
			case Kind.MoveToPath:
				Vector3 p = end ? mPath[mPath.Length - 1] : PathPoint(e);
				if (isLocal) t.localPosition = p;
				else t.position = p;
				break;
			case Kind.MoveBy:
			{
				Vector3 step = (end ? mTo : mTo * e) - mApplied;
				mApplied += step;
				if (isLocal) t.localPosition += step;
				else t.position += step;
				break;
			}
			case Kind.ScaleTo:
			case Kind.ScaleBy:
				t.localScale = Mix(t.localScale, end ? mTo : Lerp(mFrom, mTo, e));
				break;
			case Kind.RotateTo:
				t.localEulerAngles = Mix(t.localEulerAngles, end ? mTo : Lerp(mFrom, mTo, e));
				break;
			case Kind.RotateBy:
			{
				Vector3 step = (end ? mTo : mTo * e) - mApplied;
				mApplied += step;
				t.Rotate(step);
				break;
			}
		}
	}

	/// <summary>The point at fraction e of the path's length (the path walked at an even speed).</summary>
	Vector3 PathPoint(float e)
	{
		e = Mathf.Clamp01(e);
		float total = mPathLength[mPathLength.Length - 1];
		if (mPath.Length == 1 || total <= 0f) return mPath[mPath.Length - 1];
		float d = e * total;
		for (int i = 1; i < mPath.Length; ++i)
		{
			if (d <= mPathLength[i])
			{
				float seg = mPathLength[i] - mPathLength[i - 1];
				float f = (seg > 0f) ? (d - mPathLength[i - 1]) / seg : 1f;
				return Lerp(mPath[i - 1], mPath[i], f);
			}
		}
		return mPath[mPath.Length - 1];
	}

	/// <summary>The current vector with the tween's own axes replaced.</summary>
	Vector3 Mix(Vector3 current, Vector3 value)
	{
		return new Vector3(mAxes[0] ? value.x : current.x, mAxes[1] ? value.y : current.y, mAxes[2] ? value.z : current.z);
	}

	// Not clamped: back, elastic and spring eases overshoot on purpose.
	static Vector3 Lerp(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
	}

	float GetFloat(string key, float fallback)
	{
		if (!mArgs.ContainsKey(key) || mArgs[key] == null) return fallback;
		try { return Convert.ToSingle(mArgs[key]); }
		catch (Exception) { return fallback; }
	}

	bool GetBool(string key, bool fallback)
	{
		if (!mArgs.ContainsKey(key) || mArgs[key] == null) return fallback;
		object o = mArgs[key];
		if (o is bool) return (bool)o;
		bool parsed;
		return bool.TryParse(o.ToString(), out parsed) ? parsed : fallback;
	}

	//----------------------------------------
	//  Ease curves: progress 0..1 of time to progress of the value (0 at the start, 1 at the end)

	public static float Ease(EaseType ease, float t)
	{
		t = Mathf.Clamp01(t);
		const float Pi = Mathf.PI;
		const float back = 1.70158f;
		switch (ease)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - Pow(2f - 2f * t, 2) / 2f;
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: return 1f - Pow(1f - t, 3);
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Pow(2f - 2f * t, 3) / 2f;
			case EaseType.easeInQuart: return Pow(t, 4);
			case EaseType.easeOutQuart: return 1f - Pow(1f - t, 4);
			case EaseType.easeInOutQuart: return t < 0.5f ? 8f * Pow(t, 4) : 1f - Pow(2f - 2f * t, 4) / 2f;
			case EaseType.easeInQuint: return Pow(t, 5);
			case EaseType.easeOutQuint: return 1f - Pow(1f - t, 5);
			case EaseType.easeInOutQuint: return t < 0.5f ? 16f * Pow(t, 5) : 1f - Pow(2f - 2f * t, 5) / 2f;
			case EaseType.easeInSine: return 1f - Mathf.Cos(t * Pi / 2f);
			case EaseType.easeOutSine: return Mathf.Sin(t * Pi / 2f);
			case EaseType.easeInOutSine: return (1f - Mathf.Cos(t * Pi)) / 2f;
			case EaseType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutExpo:
				if (t <= 0f || t >= 1f) return t;
				return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, 10f - 20f * t)) / 2f;
			case EaseType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
			case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
			case EaseType.easeInOutCirc:
				return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Pow(2f - 2f * t, 2)) + 1f) / 2f;
			case EaseType.easeInBack: return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack: { float u = t - 1f; return 1f + u * u * ((back + 1f) * u + back); }
			case EaseType.easeInOutBack:
			{
				float s = back * 1.525f;
				if (t < 0.5f) { float u = 2f * t; return u * u * ((s + 1f) * u - s) / 2f; }
				float w = 2f * t - 2f;
				return (w * w * ((s + 1f) * w + s) + 2f) / 2f;
			}
			case EaseType.easeOutBounce: return BounceOut(t);
			case EaseType.easeInBounce: return 1f - BounceOut(1f - t);
			case EaseType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
			case EaseType.easeInElastic:
				if (t <= 0f || t >= 1f) return t;
				return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((10f * t - 10.75f) * (2f * Pi / 3f));
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f) return t;
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * Pi / 3f)) + 1f;
			case EaseType.easeInOutElastic:
			{
				if (t <= 0f || t >= 1f) return t;
				float wave = Mathf.Sin((20f * t - 11.125f) * (2f * Pi / 4.5f));
				return t < 0.5f ? -Mathf.Pow(2f, 20f * t - 10f) * wave / 2f : Mathf.Pow(2f, 10f - 20f * t) * wave / 2f + 1f;
			}
			// Spring: overshoots, then settles on the end with a dying wobble.
			case EaseType.spring: return 1f - Mathf.Cos(t * Pi * 4.5f) * Mathf.Exp(-6f * t);
			// Punch: a shake about the straight way that dies out by the end.
			case EaseType.punch: return t + Mathf.Sin(t * Pi * 6f) * (1f - t) * 0.5f;
		}
		return t;
	}

	static float Pow(float v, int n)
	{
		float r = 1f;
		for (int i = 0; i < n; ++i) r *= v;
		return r;
	}

	static float BounceOut(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}
}
