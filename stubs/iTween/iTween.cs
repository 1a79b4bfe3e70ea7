// Stand-in for iTween (not on this machine): MoveTo / MoveFrom / ScaleTo really move the object over frames, then send oncomplete.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// One running tween: a component the static methods add to the tweened object. It removes itself
// when a non-looping run ends or when it is stopped.
public class iTween : MonoBehaviour
{
	// linear is exact; the others use simple curves of the same kind.
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		spring,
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
	}

	// Every tween not yet stopped or finished, so StopByName finds tweens of inactive objects too.
	static readonly List<iTween> running = new List<iTween>();

	// What this tween does (public so `inspect` shows it).
	public string tweenName = "";
	public float time = 1f;
	public float delay;
	public EaseType easeType = EaseType.easeOutQuad;
	public LoopType loopType = LoopType.none;
	public bool isLocal;

	Kind kind;
	object target;          // Vector3 or Transform: where to go (MoveTo / ScaleTo)
	float speed;            // units per second instead of time, when > 0
	bool hasFrom;           // MoveFrom: the path is fixed when the tween is made
	Vector3 from;
	Vector3 to;
	bool begun;
	bool stopped;
	float elapsed;
	string onComplete;
	object onCompleteParams;
	bool hasOnCompleteParams;
	GameObject onCompleteTarget;

	// "key", value, "key", value... into a Hashtable (keys in lower case).
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args == null)
			return table;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			object key = args[i];
			string s = key as string;
			table[s != null ? s.ToLowerInvariant() : key] = args[i + 1];
		}
		return table;
	}

	// Moves the object from where it is when the delay ends to "position".
	public static void MoveTo(GameObject go, Hashtable args)
	{
		Launch(go, args, Kind.Move, "position", false);
	}

	// Puts the object at "position" now and moves it back to where it was.
	public static void MoveFrom(GameObject go, Hashtable args)
	{
		Launch(go, args, Kind.Move, "position", true);
	}

	// Scales the object (localScale) from its scale when the delay ends to "scale".
	public static void ScaleTo(GameObject go, Hashtable args)
	{
		Launch(go, args, Kind.Scale, "scale", false);
	}

	// Stops (without completing) every tween on the object with that name.
	public static void StopByName(GameObject go, string name)
	{
		StopWhere(go, name, true);
	}

	static void StopWhere(GameObject go, string name, bool byName)
	{
		if (go == null)
			return;
		for (int i = running.Count - 1; i >= 0; i--)
		{
			iTween t = running[i];
			if (t == null)
			{
				running.RemoveAt(i); // destroyed with its object
				continue;
			}
			if (t.gameObject != go)
				continue;
			if (byName && t.tweenName != (name == null ? "" : name))
				continue;
			t.Finish();
		}
	}

	static void Launch(GameObject go, Hashtable args, Kind kind, string valueKey, bool isFrom)
	{
		if (go == null)
			return;
		if (args == null)
			args = new Hashtable();
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args)
		{
			string s = e.Key as string;
			a[s != null ? s.ToLowerInvariant() : e.Key] = e.Value;
		}

		// A new tween of the same kind replaces the one running on this object.
		for (int i = running.Count - 1; i >= 0; i--)
		{
			iTween other = running[i];
			if (other == null)
				running.RemoveAt(i);
			else if (other.gameObject == go && other.kind == kind)
				other.Finish();
		}

		iTween t = go.AddComponent<iTween>();
		t.kind = kind;
		t.target = a[valueKey];
		t.tweenName = a["name"] as string ?? "";
		t.time = a.ContainsKey("time") ? ToFloat(a["time"], 1f) : 1f;
		t.speed = a.ContainsKey("speed") ? ToFloat(a["speed"], 0f) : 0f;
		t.delay = a.ContainsKey("delay") ? ToFloat(a["delay"], 0f) : 0f;
		if (a["easetype"] is EaseType)
			t.easeType = (EaseType)a["easetype"];
		else if (a["easetype"] is string)
			System.Enum.TryParse<EaseType>((string)a["easetype"], true, out t.easeType);
		if (a["looptype"] is LoopType)
			t.loopType = (LoopType)a["looptype"];
		else if (a["looptype"] is string)
			System.Enum.TryParse<LoopType>((string)a["looptype"], true, out t.loopType);
		if (a["islocal"] is bool)
			t.isLocal = (bool)a["islocal"];
		t.onComplete = a["oncomplete"] as string;
		t.onCompleteTarget = a["oncompletetarget"] as GameObject;
		if (t.onCompleteTarget == null)
			t.onCompleteTarget = go;
		t.hasOnCompleteParams = a.ContainsKey("oncompleteparams");
		t.onCompleteParams = a["oncompleteparams"];
		running.Add(t);

		if (isFrom)
		{
			t.hasFrom = true;
			t.to = t.Current();
			t.from = t.TargetValue();
			t.Apply(t.from);
		}
	}

	static float ToFloat(object v, float fallback)
	{
		if (v == null)
			return fallback;
		try { return System.Convert.ToSingle(v, System.Globalization.CultureInfo.InvariantCulture); }
		catch (System.Exception) { return fallback; }
	}

	Vector3 Current()
	{
		if (kind == Kind.Scale)
			return transform.localScale;
		return isLocal ? transform.localPosition : transform.position;
	}

	void Apply(Vector3 v)
	{
		if (kind == Kind.Scale)
			transform.localScale = v;
		else if (isLocal)
			transform.localPosition = v;
		else
			transform.position = v;
	}

	Vector3 TargetValue()
	{
		if (target is Vector3)
			return (Vector3)target;
		Transform tr = target as Transform;
		if (tr != null)
		{
			if (kind == Kind.Scale)
				return tr.localScale;
			return isLocal ? tr.localPosition : tr.position;
		}
		return Current(); // no value given: stays put
	}

	void Update()
	{
		if (stopped)
			return;
		float dt = Time.deltaTime;
		if (!begun)
		{
			if (delay > 0f)
			{
				delay -= dt;
				if (delay > 0f)
					return;
				dt = -delay; // what is left of this frame after the delay
				delay = 0f;
			}
			Begin();
		}

		elapsed += dt;
		if (time <= 0f || elapsed >= time)
		{
			switch (loopType)
			{
				case LoopType.loop:
					elapsed = time > 0f ? elapsed % time : 0f;
					break;
				case LoopType.pingPong:
					elapsed = time > 0f ? elapsed % time : 0f;
					Vector3 swap = from;
					from = to;
					to = swap;
					break;
				default:
					Apply(to);
					Complete();
					return;
			}
		}
		float p = time > 0f ? elapsed / time : 1f;
		Apply(Lerp(from, to, Ease(easeType, p)));
	}

	void Begin()
	{
		begun = true;
		if (!hasFrom)
		{
			from = Current();
			to = TargetValue();
		}
		if (speed > 0f)
			time = (to - from).magnitude / speed;
	}

	void Complete()
	{
		Finish();
		if (!string.IsNullOrEmpty(onComplete) && onCompleteTarget != null)
		{
			if (hasOnCompleteParams)
				onCompleteTarget.SendMessage(onComplete, onCompleteParams, SendMessageOptions.DontRequireReceiver);
			else
				onCompleteTarget.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	// Stops this tween where it is and removes the component.
	void Finish()
	{
		if (stopped)
			return;
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float t)
	{
		return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
	}

	static float Ease(EaseType type, float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		switch (type)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInCubic: return t * t * t;
			case EaseType.easeOutCubic: { float u = 1f - t; return 1f - u * u * u; }
			case EaseType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t);
			case EaseType.easeInSine: return 1f - (float)System.Math.Cos(t * System.Math.PI / 2.0);
			case EaseType.easeOutSine: return (float)System.Math.Sin(t * System.Math.PI / 2.0);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * (float)System.Math.Cos(t * System.Math.PI);
			case EaseType.spring:
				// Overshoots the end a little, then settles on it.
				return 1f - (1f - t) * (1f - t) * (float)System.Math.Cos(t * System.Math.PI * 2.5);
			default: return t;
		}
	}
}
