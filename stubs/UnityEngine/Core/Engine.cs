// Stand-in for part of the Unity engine: the frame loop (host side) and the message calls it makes on scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame lasts exactly this long in unscaled time, while Unity measures each frame's
		/// real length.
		/// </summary>
		public const float FrameLength = 1f / 60f;
		internal const double TimeEpsilon = 1e-5;

		// Host hooks.
		public static Action<string, bool> SceneLoader;
		public static event Action Resetting;
		// Hooks for the other stand-ins: physics runs after FixedUpdate; audio advances at the frame's end.
		public static event Action AfterFixedUpdate;
		public static event Action<float> FrameEnd;

		internal enum Phase { Start, Fixed, Update, Coroutines, Invokes, Late, EndOfFrame, Finish }

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
		static readonly List<(string name, bool additive)> pendingLoads = new List<(string, bool)>();

		internal static bool InFrame;
		internal static Phase CurrentPhase;
		internal static int NextFrame { get { return InFrame ? Time.frames + 1 : Time.frames; } }

		sealed class InvokeEntry
		{
			public MonoBehaviour target;
			public string name;
			public MethodInfo method;
			public double due, repeat;
			public bool cancelled;
		}

		// ---- host API ----
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) RunFrame();
		}

		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray())
			{
				go.destroyed = true;
				foreach (Component c in go.components.ToArray())
				{
					c.destroyed = true;
					try { c.OnStandInDestroyed(); } catch (Exception e) { Debug.LogException(e); }
				}
			}
			Objects.Clear();
			behaviours.Clear();
			foreach (Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			pendingLoads.Clear();
			loading = false;
			Input.ResetState();
			Time.timeD = 0;
			Time.unscaledD = 0;
			Time.frames = 0;
			Time.timeScale = 1f;
			Random.InitState(0);
			Object.ResetIds();
			Application.ResetState();
			Resources.ResetState();
			Resetting?.Invoke();
		}

		public static void Quit()
		{
			SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || !mb.owner.activeInHierarchy) continue;
				MethodInfo m = Messages.Select(mb.GetType(), message, arg, out object[] args);
				if (m != null) CallMessage(mb, m, args, true);
			}
		}

		// Turns a root GameObject into an asset (a prefab): kept out of the scene (not found, not updated, not
		// destroyed by LoadLevel) until Instantiate copies it.
		public static void MakePrefab(GameObject go)
		{
			GameObject root = go.transform.root.gameObject;
			if (root.assetRoot) return;
			var subtree = root.CollectSubtree();
			var before = ActiveStates(subtree);
			root.assetRoot = true;
			ApplyActivationChanges(subtree, before);
		}

		public static GameObject CreatePrefab(string name, params Type[] components)
		{
			var go = new GameObject(name);
			go.assetRoot = true;
			foreach (Type t in components) go.AddComponent(t);
			return go;
		}

		// ---- the frame ----
		static void RunFrame()
		{
			if (InFrame) throw new InvalidOperationException("Engine.Step was called from inside a frame");
			InFrame = true;
			try
			{
				CurrentPhase = Phase.Start;
				Input.BeginFrame();
				RunStarts();
				if (Time.timeScale > 0)
				{
					// FixedUpdate runs exactly once per frame here whenever timeScale is above
					// zero, while Unity runs it zero or more times per frame to keep fixed time
					// steps.
					CurrentPhase = Phase.Fixed;
					RunLoopMessage(s => s.FixedUpdate);
					RaiseHook(AfterFixedUpdate);
					ResumeCoroutines(Phase.Fixed);
				}
				CurrentPhase = Phase.Update;
				RunLoopMessage(s => s.Update);
				CurrentPhase = Phase.Coroutines;
				ResumeCoroutines(Phase.Coroutines);
				CurrentPhase = Phase.Invokes;
				RunInvokes();
				CurrentPhase = Phase.Late;
				RunLoopMessage(s => s.LateUpdate);
				CurrentPhase = Phase.EndOfFrame;
				ResumeCoroutines(Phase.EndOfFrame);
				CurrentPhase = Phase.Finish;
				if (FrameEnd != null)
				{
					try { FrameEnd(FrameLength); } catch (Exception e) { Debug.LogException(e); }
				}
				RunDestroys();
				RunLoads(true);
				Time.timeD += Time.deltaTime;
				Time.unscaledD += FrameLength;
				Time.frames++;
			}
			finally
			{
				InFrame = false;
				CurrentPhase = Phase.Start;
			}
		}

		static void RaiseHook(Action hook)
		{
			if (hook == null) return;
			try { hook(); } catch (Exception e) { Debug.LogException(e); }
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabledField && mb.owner.activeInHierarchy;
		}

		static void RunStarts()
		{
			// Objects made by a Start get their own Start in the same pass.
			for (int pass = 0; pass < 32; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
				{
					if (mb.started || !mb.awoken || !Runs(mb)) continue;
					mb.started = true;
					any = true;
					CallMessage(mb, Messages.For(mb.GetType()).Start, null, true);
				}
				if (!any) break;
			}
		}

		static void RunLoopMessage(Func<Messages.Set, MethodInfo> pick)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started || !Runs(mb)) continue;
				MethodInfo m = pick(Messages.For(mb.GetType()));
				if (m != null) CallMessage(mb, m, null, false);
			}
		}

		// ---- message calls ----
		internal static object CallMessage(MonoBehaviour mb, MethodInfo m, object[] args, bool allowCoroutine)
		{
			if (m == null) return null;
			object result;
			try { result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
			if (allowCoroutine && result is IEnumerator routine && !mb.destroyed && mb.owner.activeInHierarchy)
				return StartCoroutine(mb, routine, m.Name);
			return result;
		}

		internal static void AwakeAndEnable(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.owner.activeInHierarchy) return;
			Messages.Set set = Messages.For(mb.GetType());
			if (!mb.awoken)
			{
				mb.awoken = true;
				CallMessage(mb, set.Awake, null, false);
			}
			if (mb.enabledField && !mb.enableCalled && !mb.destroyed && mb.owner.activeInHierarchy)
			{
				mb.enableCalled = true;
				CallMessage(mb, set.OnEnable, null, false);
			}
		}

		internal static void DisableBehaviour(MonoBehaviour mb)
		{
			if (!mb.enableCalled) return;
			mb.enableCalled = false;
			CallMessage(mb, Messages.For(mb.GetType()).OnDisable, null, false);
		}

		internal static bool Deliver(GameObject go, string methodName, object value)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo m = Messages.Select(mb.GetType(), methodName, value, out object[] args);
				if (m == null) continue;
				received = true;
				CallMessage(mb, m, args, true);
			}
			return received;
		}

		internal static void Send(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			if (Object.IsNull(go)) return;
			if (!Deliver(go, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- registration and activation ----
		internal static void Register(GameObject go) { Objects.Add(go); }
		internal static void Register(Component c)
		{
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}

		internal static bool[] ActiveStates(List<GameObject> objects)
		{
			var states = new bool[objects.Count];
			for (int i = 0; i < states.Length; i++) states[i] = objects[i].activeInHierarchy;
			return states;
		}

		internal static void ApplyActivationChanges(List<GameObject> objects, bool[] before)
		{
			for (int i = 0; i < objects.Count; i++)
			{
				bool now = objects[i].activeInHierarchy;
				if (now != before[i] && !objects[i].destroyed) objects[i].RunActivation(now);
			}
		}

		internal static List<Object> FindActive(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in Objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add((obj, Time.timeD + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 64 && pendingDestroys.Count > 0; pass++)
			{
				var due = new List<Object>();
				for (int i = 0; i < pendingDestroys.Count; i++)
				{
					if (Time.timeD + TimeEpsilon < pendingDestroys[i].due) continue;
					due.Add(pendingDestroys[i].obj);
					pendingDestroys.RemoveAt(i--);
				}
				if (due.Count == 0) break;
				foreach (Object o in due) DestroyNow(o, true);
			}
			pendingDestroys.RemoveAll(d => d.obj.destroyed);
		}

		internal static void DestroyNow(Object obj, bool messages)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				var subtree = go.CollectSubtree();
				if (messages)
				{
					foreach (GameObject g in subtree)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour mb && !mb.destroyed) DisableBehaviour(mb);
					foreach (GameObject g in subtree)
						foreach (Component c in g.components.ToArray())
							if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
								CallMessage(mb, Messages.For(mb.GetType()).OnDestroy, null, false);
				}
				if (!go.destroyed) go.transform.AttachTo(null);
				foreach (GameObject g in subtree)
				{
					if (g.destroyed) continue;
					g.destroyed = true;
					Objects.Remove(g);
					foreach (Component c in g.components.ToArray()) FinishComponent(c);
				}
			}
			else if (obj is Component comp)
			{
				if (comp is Transform)
				{
					Debug.LogError("Destroying the transform component is not allowed.");
					return;
				}
				if (messages && comp is MonoBehaviour mb)
				{
					DisableBehaviour(mb);
					if (mb.awoken && !mb.destroyed) CallMessage(mb, Messages.For(mb.GetType()).OnDestroy, null, false);
				}
				if (comp.destroyed) return;
				comp.owner?.components.Remove(comp);
				FinishComponent(comp);
			}
			else obj.destroyed = true;
		}

		static void FinishComponent(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				StopCoroutines(mb, null);
				CancelInvokes(mb, null);
			}
			try { c.OnStandInDestroyed(); } catch (Exception e) { Debug.LogException(e); }
		}

		// ---- scene loading ----
		static bool loading;

		// In a frame the load waits for the frame's end; from host code it happens at once. A load asked for while
		// another is being built (from an Awake) follows it.
		internal static void RequestLoad(string name, bool additive)
		{
			pendingLoads.Add((name, additive));
			if (!InFrame && !loading) RunLoads(false);
		}

		static void RunLoads(bool frameEnd)
		{
			if (loading) return;
			loading = true;
			try
			{
				while (pendingLoads.Count > 0)
				{
					var (name, additive) = pendingLoads[0];
					pendingLoads.RemoveAt(0);
					DoLoad(name, additive);
					if (frameEnd) RunDestroys();
				}
			}
			finally { loading = false; }
		}

		static void DoLoad(string name, bool additive)
		{
			if (!additive)
			{
				foreach (GameObject go in Objects.ToArray())
					if (!go.destroyed && go.transform.parentField == null && !go.keepOnLoad && !go.assetRoot)
						DestroyNow(go, true);
				Application.loadedLevelName = name;
			}
			if (SceneLoader == null) return;
			try { SceneLoader(name, additive); }
			catch (Exception e) { Debug.LogException(e); }
			// Level 0 is always passed here, while Unity passes the build index of the scene that
			// was loaded.
			if (!additive) SendToAll("OnLevelWasLoaded", 0);
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (mb.destroyed || mb.owner == null || !mb.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(mb, routine, methodName);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines)
				if (c.owner == (object)mb && !c.done && (match == null || match(c))) c.done = true;
		}

		internal static void ResumeWaitersOf(Coroutine finished)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.wait == Coroutine.Wait.Other && co.waitFor == finished && Time.frames >= co.resumeFrame
					&& !co.owner.destroyed && co.owner.owner.activeInHierarchy)
					co.Step();
		}

		static void ResumeCoroutines(Phase phase)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; continue; }
				if (co.Ready(phase)) co.Step();
			}
			coroutines.RemoveAll(c => c.done);
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat)
		{
			MethodInfo m = Messages.Parameterless(mb.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { target = mb, name = name, method = m, due = Time.timeD + Math.Max(0f, delay), repeat = repeat });
		}

		internal static void CancelInvokes(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in invokes)
				if (e.target == (object)mb && (name == null || e.name == name)) e.cancelled = true;
		}

		internal static bool HasInvoke(MonoBehaviour mb, string name)
		{
			foreach (InvokeEntry e in invokes)
				if (!e.cancelled && e.target == (object)mb && (name == null || e.name == name)) return true;
			return false;
		}

		static void RunInvokes()
		{
			var snapshot = invokes.ToArray();
			// Earliest first; equal due times keep the order they were made in.
			var order = new Dictionary<InvokeEntry, int>();
			for (int i = 0; i < invokes.Count; i++) order[invokes[i]] = i;
			Array.Sort(snapshot, (a, b) => a.due != b.due ? a.due.CompareTo(b.due) : order[a].CompareTo(order[b]));
			foreach (InvokeEntry e in snapshot)
			{
				if (e.cancelled) continue;
				if (e.target.destroyed) { e.cancelled = true; continue; }
				if (!e.target.owner.activeInHierarchy || Time.timeD + TimeEpsilon < e.due) continue;
				if (e.repeat < 0) e.cancelled = true;
				else e.due = e.repeat > 0 ? e.due + e.repeat : Time.timeD + TimeEpsilon;
				CallMessage(e.target, e.method, null, false);
			}
			invokes.RemoveAll(e => e.cancelled);
		}
	}

	// Finds script methods by name (any access level, most derived first) and caches them per type.
	static class Messages
	{
		internal sealed class Set
		{
			public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy;
		}

		static readonly Dictionary<Type, Set> sets = new Dictionary<Type, Set>();
		static readonly Dictionary<(Type, string), MethodInfo[]> candidates = new Dictionary<(Type, string), MethodInfo[]>();

		internal static Set For(Type t)
		{
			if (sets.TryGetValue(t, out Set s)) return s;
			s = new Set
			{
				Awake = Parameterless(t, "Awake"),
				Start = Parameterless(t, "Start"),
				Update = Parameterless(t, "Update"),
				FixedUpdate = Parameterless(t, "FixedUpdate"),
				LateUpdate = Parameterless(t, "LateUpdate"),
				OnEnable = Parameterless(t, "OnEnable"),
				OnDisable = Parameterless(t, "OnDisable"),
				OnDestroy = Parameterless(t, "OnDestroy"),
			};
			sets[t] = s;
			return s;
		}

		static MethodInfo[] Candidates(Type type, string name)
		{
			if (candidates.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
				&& t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				var here = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) here.Add(m);
				here.Sort((a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
				list.AddRange(here);
			}
			found = list.ToArray();
			candidates[(type, name)] = found;
			return found;
		}

		internal static MethodInfo Parameterless(Type type, string name)
		{
			foreach (MethodInfo m in Candidates(type, name))
				if (m.GetParameters().Length == 0) return m;
			return null;
		}

		// SendMessage rules: with a value, a one-parameter method that takes it, else a method without parameters;
		// without a value, a method without parameters, else a one-parameter method (given null / default).
		internal static MethodInfo Select(Type type, string name, object value, out object[] args)
		{
			args = null;
			MethodInfo[] all = Candidates(type, name);
			if (value != null)
			{
				foreach (MethodInfo m in all)
				{
					var ps = m.GetParameters();
					if (ps.Length == 1 && TryConvert(value, ps[0].ParameterType, out object converted))
					{
						args = new[] { converted };
						return m;
					}
				}
				foreach (MethodInfo m in all)
					if (m.GetParameters().Length == 0) return m;
				return null;
			}
			foreach (MethodInfo m in all)
				if (m.GetParameters().Length == 0) return m;
			foreach (MethodInfo m in all)
			{
				Type p = m.GetParameters()[0].ParameterType;
				args = new[] { p.IsValueType ? Activator.CreateInstance(p) : null };
				return m;
			}
			return null;
		}

		static bool TryConvert(object value, Type target, out object converted)
		{
			converted = value;
			if (target.IsInstanceOfType(value)) return true;
			if (target.IsByRef) return false;
			try
			{
				if (target.IsEnum && (value is IConvertible))
				{
					converted = Enum.ToObject(target, Convert.ToInt64(value));
					return true;
				}
				if (target.IsPrimitive && value is IConvertible)
				{
					converted = Convert.ChangeType(value, target, System.Globalization.CultureInfo.InvariantCulture);
					return true;
				}
			}
			catch (Exception) { }
			return false;
		}
	}
}
