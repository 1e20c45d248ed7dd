// Stand-in for iTween (pixelplacement, 2.0.x): a component that moves, scales, fades or shakes its GameObject
// over the frames (game time, linear easing) and sends "oncomplete" to its target when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	// Every ease is run as linear.
	public enum EaseType { linear, easeInBack, easeInOutQuart, easeOutBounce, easeOutElastic }

	string method;
	Hashtable args;
	float time = 1f, delay, elapsed;
	bool isLocal, running;
	Vector3 from, to;
	float fromAlpha, toAlpha;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		// With an odd count of arguments the last one is dropped without a word in this stub,
		// while iTween logs an error.
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "moveto");
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, "movefrom");
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Launch(target, args, "scalefrom");
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "fadeto");
	}

	public static void ShakeRotation(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "shakerotation");
	}

	// Called every frame: turns the object a step (deltaTime / time of the way) toward the given euler angles.
	public static void RotateUpdate(GameObject target, Vector3 rotation, float time)
	{
		Transform t = target.transform;
		float k = time > 0f ? Mathf.Clamp01(Time.deltaTime / time) : 1f;
		Vector3 e = t.eulerAngles;
		t.eulerAngles = new Vector3(e.x + Mathf.DeltaAngle(e.x, rotation.x) * k, e.y + Mathf.DeltaAngle(e.y, rotation.y) * k, e.z + Mathf.DeltaAngle(e.z, rotation.z) * k);
	}

	/// <summary>
	/// Only time, delay, islocal, speed, the end values, x/y/z and the oncomplete keys are read in
	/// this stub, so looptype, onstart and onupdate do nothing, unlike iTween, which loops the
	/// tween and calls those methods.
	/// </summary>
	static void Launch(GameObject target, Hashtable raw, string method)
	{
		Hashtable args = new Hashtable();
		foreach (DictionaryEntry e in raw)
		{
			args[e.Key.ToString().ToLowerInvariant()] = e.Value;
		}
		// A new tween of the same kind replaces the running one, as iTween's conflict check does.
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.method == method && old.running)
			{
				old.running = false;
				Destroy(old);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.method = method;
		tween.args = args;
		tween.Setup();
	}

	void Setup()
	{
		time = Float("time", 1f);
		delay = Float("delay", 0f);
		isLocal = args["islocal"] is bool && (bool)args["islocal"];
		switch (method)
		{
			case "moveto":
				from = Position;
				to = Target("position", from, false);
				break;
			case "movefrom":
				to = Position;
				from = Target("position", to, false);
				Position = from;
				break;
			case "scalefrom":
				to = transform.localScale;
				from = Target("scale", to, true);
				transform.localScale = from;
				break;
			case "fadeto":
				fromAlpha = Alpha;
				toAlpha = Float("alpha", Float("amount", 0f));
				break;
			case "shakerotation":
				from = transform.localEulerAngles;
				to = Target("amount", Vector3.zero, false);
				break;
		}
		if (args.ContainsKey("speed") && (method == "moveto" || method == "movefrom"))
		{
			float speed = Float("speed", 1f);
			time = speed > 0f ? Vector3.Distance(from, to) / speed : 0f;
		}
		running = true;
	}

	/// <summary>
	/// Steps by Time.deltaTime alone, so "ignoretimescale" has no effect in this stub, unlike
	/// iTween, which then runs on real time.
	/// </summary>
	void Update()
	{
		if (!running)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < delay)
		{
			return;
		}
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		switch (method)
		{
			case "moveto":
			case "movefrom":
				Position = Vector3.Lerp(from, to, t);
				break;
			case "scalefrom":
				transform.localScale = Vector3.Lerp(from, to, t);
				break;
			case "fadeto":
				Alpha = Mathf.Lerp(fromAlpha, toAlpha, t);
				break;
			case "shakerotation":
				float left = 1f - t;
				transform.localEulerAngles = from + new Vector3(UnityEngine.Random.Range(-to.x, to.x) * left, UnityEngine.Random.Range(-to.y, to.y) * left, UnityEngine.Random.Range(-to.z, to.z) * left);
				break;
		}
		if (t >= 1f)
		{
			running = false;
			Complete();
			Destroy(this);
		}
	}

	void Complete()
	{
		string oncomplete = args["oncomplete"] as string;
		if (string.IsNullOrEmpty(oncomplete))
		{
			return;
		}
		GameObject target = args["oncompletetarget"] as GameObject;
		if (target == null)
		{
			target = gameObject;
		}
		object param = args["oncompleteparams"];
		if (param != null)
		{
			target.SendMessage(oncomplete, param, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			target.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
		}
	}

	float Float(string key, float fallback)
	{
		return args[key] != null && !(args[key] is string) ? Convert.ToSingle(args[key]) : fallback;
	}

	// The end point: a Vector3 or a Transform under the key, then any "x", "y", "z" over it.
	Vector3 Target(string key, Vector3 current, bool scale)
	{
		Vector3 v = current;
		if (args[key] is Vector3)
		{
			v = (Vector3)args[key];
		}
		else if (args[key] is Transform)
		{
			Transform t = (Transform)args[key];
			v = scale ? t.localScale : (isLocal ? t.localPosition : t.position);
		}
		v.x = Float("x", v.x);
		v.y = Float("y", v.y);
		v.z = Float("z", v.z);
		return v;
	}

	Vector3 Position
	{
		get { return isLocal ? transform.localPosition : transform.position; }
		set
		{
			if (isLocal)
			{
				transform.localPosition = value;
			}
			else
			{
				transform.position = value;
			}
		}
	}

	// The alpha of the object's and its children's materials and GUITextures.
	float Alpha
	{
		get
		{
			foreach (GUITexture g in GetComponentsInChildren<GUITexture>())
			{
				return g.color.a;
			}
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				return r.material.color.a;
			}
			return 1f;
		}
		set
		{
			foreach (GUITexture g in GetComponentsInChildren<GUITexture>())
			{
				Color c = g.color;
				c.a = value;
				g.color = c;
			}
			foreach (Renderer r in GetComponentsInChildren<Renderer>())
			{
				Color c = r.material.color;
				c.a = value;
				r.material.color = c;
			}
		}
	}
}
