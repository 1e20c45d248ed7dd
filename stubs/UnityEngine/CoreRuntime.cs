// Stand-in for Unity's engine (UnityEngine): the runtime behind EngineHost (scene objects, messages, coroutines, destruction, level loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		internal static readonly List<GameObject> Live = new List<GameObject>();   // scene objects, in creation order
		internal static readonly List<KeyValuePair<Object, double>> Doomed = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> PendingOps = new List<AsyncOperation>();
		internal static string PendingLevel;
		internal static int Building;   // > 0 while a scene builder runs: Awake waits until it returns

		internal static IEnumerable<GameObject> ActiveObjects() { return Live.Where(g => !g.destroyed && g.activeInHierarchy).ToList(); }

		// ---- messages: methods found by name, private and inherited ones too, cached per type ----
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		// Calls the message if the script has it (an IEnumerator result runs as a coroutine); false when it has none.
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg != null && !pt.IsInstanceOfType(arg)) { Debug.LogError(mb.GetType().Name + "." + name + " can't take a " + arg.GetType().Name); return true; }
				args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			}
			try
			{
				if (m.Invoke(mb, args) is IEnumerator routine) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			return true;
		}

		// Like Unity, an exception in a script is logged and the game goes on.
		internal static void Report(Exception e) { EngineHost.Log?.Invoke(e.ToString()); }

		// ---- Awake / OnEnable / activation ----
		internal static bool CanAwake(GameObject go) { return Building == 0 && !go.isAsset && !go.destroyed && go.activeInHierarchy; }

		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour mb)
			{
				Call(mb, "Awake", null);
				if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
			}
		}

		// Awake+OnEnable for the components of active scene objects that have not had it yet.
		internal static void AwakenAll()
		{
			foreach (GameObject g in ActiveObjects())
				foreach (Component c in g.components.ToList())
					if (CanAwake(g)) Awaken(c);
		}

		internal static void SetActive(GameObject go, bool value, bool recursive)
		{
			List<Transform> tree = go.transform.SelfAndDescendants().ToList();
			HashSet<GameObject> wasActive = new HashSet<GameObject>(tree.Select(t => t.gameObject).Where(g => g.activeInHierarchy));
			foreach (Transform t in recursive ? tree : tree.Take(1)) t.gameObject.activeSelfValue = value;
			foreach (GameObject g in tree.Select(t => t.gameObject).Where(g => !wasActive.Contains(g) && CanAwake(g)))
				foreach (Component c in g.components.ToList())
				{
					if (!c.awoken) Awaken(c);
					else if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Call(mb, "OnEnable", null);
				}
			foreach (Coroutine co in Coroutines)   // deactivating an object stops its coroutines
				if (!co.owner.gameObject.activeInHierarchy) co.done = true;
		}

		// A hierarchy parented under a prefab becomes part of the prefab.
		internal static void MakeAsset(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants()) { t.gameObject.isAsset = true; Live.RemoveAll(g => ReferenceEquals(g, t.gameObject)); }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (routine == null || owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				if (routine != null) Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			Coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.lastFrame = Time.frameCount;
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception e) { co.done = true; Report(e); return; }
			object y = co.routine.Current;
			if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested);
			if (y is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
			co.wait = y;
		}

		internal static void TickCoroutines()
		{
			foreach (Coroutine co in Coroutines.ToList())
			{
				if (co.done || co.lastFrame == Time.frameCount) continue;
				if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
				// A yielded value of any other kind resumes the next frame after Update in this
				// stub, unlike Unity, where a WaitForFixedUpdate or WaitForEndOfFrame resumes at
				// its own point of the frame.
				bool ready = co.wait is WaitForSeconds ? Time.now + 1e-6 >= co.resumeAt
					: co.wait is Coroutine c ? c.done
					: co.wait is AsyncOperation op ? op.isDone
					: true;
				if (ready) Advance(co);
			}
			Coroutines.RemoveAll(c => c.done);
		}

		// ---- frame phases ----
		static List<MonoBehaviour> Scripts() { return ActiveObjects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }
		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.awoken && mb.gameObject.activeInHierarchy; }

		internal static void StartAll()
		{
			foreach (MonoBehaviour mb in Scripts())
				if (!mb.started && Runs(mb)) { mb.started = true; Call(mb, "Start", null); }
		}

		internal static void Send(string message)
		{
			foreach (MonoBehaviour mb in Scripts())
				if (mb.started && Runs(mb) && FindMethod(mb.GetType(), message) != null) Call(mb, message, null);
		}

		// ---- destruction ----
		internal static void ProcessDestroys()
		{
			while (Doomed.Any(d => d.Value <= Time.now + 1e-6))
			{
				var due = Doomed.Where(d => d.Value <= Time.now + 1e-6).ToList();
				Doomed.RemoveAll(d => d.Value <= Time.now + 1e-6);
				foreach (var d in due) DestroyNow(d.Key);
			}
			Live.RemoveAll(g => g.destroyed);
		}

		// OnDestroy for scripts that were awake, then the object and what it holds compare equal to null.
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'."); return; }
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.transform.SelfAndDescendants().Select(t => t.gameObject).ToList();
				// Only OnDestroy is sent here; Unity first sends OnDisable to enabled scripts.
				// This stub also sends no OnDisable when SetActive deactivates an object.
				foreach (Component c in tree.SelectMany(g => g.components).ToList()) CallOnDestroy(c);
				go.transform.parent?.children.RemoveAll(t => ReferenceEquals(t, go.transform));
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
				}
			}
			else if (obj is Component comp)
			{
				CallOnDestroy(comp);
				comp.destroyed = true;
				comp.gameObject?.components.RemoveAll(c => ReferenceEquals(c, comp));
			}
			else obj.destroyed = true;
		}

		static void CallOnDestroy(Component c)
		{
			if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null);
		}

		// ---- levels ----
		internal static void LoadLevel(string name)
		{
			PendingLevel = null;
			foreach (GameObject g in Live.Where(g => !g.destroyed && g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(g);
			Live.RemoveAll(g => g.destroyed);
			Application.loadedLevelName = name;
			Application.loadedLevel = EngineHost.LevelIndex != null ? EngineHost.LevelIndex(name) : 0;
			Time.levelStart = Time.now;
			if (EngineHost.SceneBuilder == null) Debug.LogError("No scene builder to load '" + name + "'.");
			Building++;
			try { EngineHost.SceneBuilder?.Invoke(name); }
			finally { Building--; }
			AwakenAll();
			foreach (MonoBehaviour mb in Scripts()) if (!mb.destroyed) Call(mb, "OnLevelWasLoaded", Application.loadedLevel);
			foreach (AsyncOperation op in PendingOps) op.isDone = true;
			PendingOps.Clear();
		}

		internal static void Clear()
		{
			foreach (GameObject g in Live.Where(g => !g.destroyed && g.transform.parent == null).ToList()) DestroyNow(g);
			Live.Clear();
			Doomed.Clear();
			Coroutines.Clear();
			PendingOps.Clear();
			PendingLevel = null;
			Building = 0;
		}
	}
}
