// Stand-in for the iTween tweening library: each tween is an iTween component on its target that the engine loop advances in Update.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Tweens a transform over time. Keys of the Hash are case-insensitive: position/rotation/amount,
/// x, y, z, time (default 1 s), speed (units or degrees per second; wins over time), delay,
/// easetype (linear, easeIn/Out/InOut Sine, Quad, Expo; any other name or none is linear),
/// looptype (none, loop, pingPong), islocal (MoveTo/RotateTo), ignoretimescale, oncomplete,
/// oncompletetarget (default the target), oncompleteparams.
/// MoveBy and RotateBy act in the object's own space, step by step, so they add up with other
/// motion; RotateBy amounts are full turns. ScaleBy multiplies the local scale.
/// A tween pauses while its object is inactive; at its end it sets the exact final value, sends
/// oncomplete and removes itself. Loops never end. When a tween begins (after its delay), a running
/// tween of the same kind on the object with the same arguments drops it; one with other
/// arguments is replaced by it.
/// </summary>
public class iTween : MonoBehaviour
{
	enum Kind { MoveTo, MoveBy, RotateTo, RotateBy, ScaleBy }
	enum Loop { None, Loop, PingPong }

	static readonly List<iTween> running = new List<iTween>();

	Kind kind;
	Dictionary<string, object> args;
	float time, delay, elapsed, lastRealtime;
	bool useSpeed, isLocal, ignoreTimeScale, begun, stopped;
	float speed;
	string easeType;
	Loop loopType;
	Vector3 from, to;
	float applied;

	// ---- the calls the game makes ----

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Kind.MoveBy, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, Kind.RotateBy, args); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, Kind.ScaleBy, args); }

	/// <summary>Stops and removes every tween in the scene.</summary>
	public static void Stop()
	{
		foreach (iTween t in running.ToArray()) t.Kill();
		running.Clear();
	}

	/// <summary>Stops and removes the tweens on this object.</summary>
	public static void Stop(GameObject target)
	{
		running.RemoveAll(t => t == null);
		foreach (iTween t in running.ToArray())
			if (t.gameObject == target) t.Kill();
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		if (target == null) return;
		running.RemoveAll(t => t == null);
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args);
		running.Add(tween);
	}

	// ---- one tween ----

	void Setup(Kind kind, Hashtable table)
	{
		this.kind = kind;
		args = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in table) args[e.Key.ToString()] = e.Value;
		time = Number("time", 1f);
		useSpeed = args.ContainsKey("speed");
		speed = Number("speed", 0f);
		delay = Number("delay", 0f);
		isLocal = Flag("islocal");
		ignoreTimeScale = Flag("ignoretimescale");
		easeType = args.ContainsKey("easetype") && args["easetype"] != null ? args["easetype"].ToString().ToLowerInvariant() : "linear";
		string loop = args.ContainsKey("looptype") && args["looptype"] != null ? args["looptype"].ToString().ToLowerInvariant() : "none";
		loopType = loop == "loop" ? Loop.Loop : loop == "pingpong" ? Loop.PingPong : Loop.None;
		lastRealtime = Time.realtimeSinceStartup;
	}

	float Number(string key, float fallback)
	{
		object v;
		return args.TryGetValue(key, out v) && v != null ? Convert.ToSingle(v, CultureInfo.InvariantCulture) : fallback;
	}

	bool Flag(string key)
	{
		object v;
		return args.TryGetValue(key, out v) && v != null && Convert.ToBoolean(v, CultureInfo.InvariantCulture);
	}

	/// <summary>The target vector: `whole` (position/rotation/amount) if given, else `basis`, with x/y/z keys on top.</summary>
	Vector3 Target(string whole, Vector3 basis)
	{
		object v;
		if (args.TryGetValue(whole, out v))
		{
			if (v is Vector3) basis = (Vector3)v;
			else if (v is Transform)
			{
				Transform t = (Transform)v;
				basis = whole == "rotation" ? (isLocal ? t.localEulerAngles : t.eulerAngles) : (isLocal ? t.localPosition : t.position);
			}
		}
		return new Vector3(Number("x", basis.x), Number("y", basis.y), Number("z", basis.z));
	}

	/// <summary>Starts the tween, unless one of the same kind with the same arguments already runs on
	/// the object; one of the same kind with other arguments is replaced. Returns whether it started.</summary>
	bool Begin()
	{
		foreach (iTween other in running.ToArray())
			if (other != this && other != null && other.gameObject == gameObject && other.kind == kind && other.begun && !other.stopped)
			{
				if (SameArgs(other.args))
				{
					Kill();
					return false;
				}
				other.Kill();
			}
		begun = true;
		switch (kind)
		{
			case Kind.MoveTo:
				from = isLocal ? transform.localPosition : transform.position;
				to = Target("position", from);
				break;
			case Kind.MoveBy:
				from = Vector3.zero;
				to = Target("amount", Vector3.zero);
				break;
			case Kind.RotateTo:
				from = isLocal ? transform.localEulerAngles : transform.eulerAngles;
				Vector3 end = Target("rotation", from);
				// the short way round on each axis
				to = new Vector3(from.x + DeltaAngle(from.x, end.x), from.y + DeltaAngle(from.y, end.y), from.z + DeltaAngle(from.z, end.z));
				break;
			case Kind.RotateBy:
				from = Vector3.zero;
				to = Target("amount", Vector3.zero) * 360f;
				break;
			case Kind.ScaleBy:
				from = transform.localScale;
				Vector3 by = Target("amount", new Vector3(1f, 1f, 1f));
				to = new Vector3(from.x * by.x, from.y * by.y, from.z * by.z);
				break;
		}
		if (useSpeed && speed > 0f) time = (to - from).magnitude / speed;
		return true;
	}

	bool SameArgs(Dictionary<string, object> others)
	{
		if (others.Count != args.Count) return false;
		foreach (KeyValuePair<string, object> e in args)
		{
			object v;
			if (!others.TryGetValue(e.Key, out v) || !Equals(v, e.Value)) return false;
		}
		return true;
	}

	void OnEnable()
	{
		// time spent inactive does not count for tweens on real time
		lastRealtime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (stopped) return;
		float now = Time.realtimeSinceStartup;
		float dt = ignoreTimeScale ? now - lastRealtime : Time.deltaTime;
		lastRealtime = now;
		if (!begun)
		{
			delay -= dt;
			if (delay > 0f) return;
			dt = -delay;
			if (!Begin())
				return;
		}
		elapsed += dt;
		if (time <= 0f || (loopType == Loop.None && elapsed >= time))
		{
			Finish();
			return;
		}
		if (loopType == Loop.Loop)
		{
			if (elapsed >= time)
			{
				Apply(0f);
				elapsed %= time;
			}
			Apply(Ease(elapsed / time));
		}
		else if (loopType == Loop.PingPong)
		{
			elapsed %= 2f * time;
			float p = elapsed / time;
			Apply(Ease(p <= 1f ? p : 2f - p));
		}
		else
			Apply(Ease(elapsed / time));
	}

	/// <summary>Puts the transform at fraction e of the way (By tweens move by the difference since the last step).</summary>
	void Apply(float e)
	{
		Vector3 v = from + (to - from) * e;
		switch (kind)
		{
			case Kind.MoveTo:
				if (isLocal) transform.localPosition = v; else transform.position = v;
				break;
			case Kind.MoveBy:
				transform.position += transform.rotation * (to * (e - applied));
				break;
			case Kind.RotateTo:
				if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
				break;
			case Kind.RotateBy:
				transform.localRotation = transform.localRotation * Quaternion.Euler(to * (e - applied));
				break;
			case Kind.ScaleBy:
				transform.localScale = v;
				break;
		}
		applied = e;
	}

	void Finish()
	{
		Apply(1f);
		stopped = true;
		running.Remove(this);
		object name;
		if (args.TryGetValue("oncomplete", out name) && name != null)
		{
			object target, parameters;
			GameObject receiver = args.TryGetValue("oncompletetarget", out target) && (target as GameObject) != null ? (GameObject)target : gameObject;
			if (args.TryGetValue("oncompleteparams", out parameters) && parameters != null)
				receiver.SendMessage(name.ToString(), parameters);
			else
				receiver.SendMessage(name.ToString());
		}
		Destroy(this);
	}

	void Kill()
	{
		running.Remove(this);
		if (this == null || stopped) return;
		stopped = true;
		Destroy(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f) d -= 360f;
		if (d < -180f) d += 360f;
		return d;
	}

	float Ease(float t)
	{
		const float Pi = (float)Math.PI;
		switch (easeType)
		{
			case "easeinsine": return 1f - MathF.Cos(t * Pi / 2f);
			case "easeoutsine": return MathF.Sin(t * Pi / 2f);
			case "easeinoutsine": return (1f - MathF.Cos(Pi * t)) / 2f;
			case "easeinquad": return t * t;
			case "easeoutquad": return 1f - (1f - t) * (1f - t);
			case "easeinoutquad": return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case "easeinexpo": return t <= 0f ? 0f : MathF.Pow(2f, 10f * t - 10f);
			case "easeoutexpo": return t >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * t);
			case "easeinoutexpo":
				if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
				return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : (2f - MathF.Pow(2f, -20f * t + 10f)) / 2f;
			default: return t;
		}
	}
}
