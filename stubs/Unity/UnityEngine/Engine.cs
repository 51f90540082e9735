// Stand-in for the Unity engine's player loop (stubs/Unity): the host class Engine, Time, coroutines and the MonoBehaviour life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> doomed = new List<Object>();
		static bool loading;
		static double fixedTime;
		internal static double now;
		internal static int frame;

		public static void Print(string line)
		{
			Console.Out.WriteLine(line);
		}

		public static void Reset()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			doomed.Clear();
			LeanTween.tweens.Clear();
			Resources.cache.Clear();
			PlayerPrefs.forget();
			Social.signOut();
			loading = false;
			now = fixedTime = 0;
			frame = 0;
			Time.timeScale = 1;
		}

		public static void BeginLoad()
		{
			loading = true;
		}

		public static void EndLoad()
		{
			loading = false;
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed)
					continue;
				if (g.activeInHierarchy)
					activate(g);
				else if (g.live)
					deactivate(g);
			}
		}

		public static void Frame()
		{
			// Every frame advances a fixed 0.02 seconds of game time scaled by timeScale, unlike
			// Unity, where the step follows the real time each frame took.
			double dt = 0.02 * Time.timeScale;
			frame++;
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (!mb.started && mb.enabled && mb.gameObject.live && !mb.destroyed)
				{
					mb.started = true;
					call(mb, Hook.Start);
				}
			}
			for (fixedTime += dt; fixedTime >= 0.02 - 1e-9; fixedTime -= 0.02)
				each(Hook.FixedUpdate);
			each(Hook.Update);
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.done && co.ready())
					co.step();
			}
			coroutines.RemoveAll(co => co.done);
			LeanTween.update(dt);
			each(Hook.OnGUI);
			if (doomed.Count > 0)
			{
				while (doomed.Count > 0)
				{
					Object o = doomed[0];
					doomed.RemoveAt(0);
					kill(o);
				}
				objects.RemoveAll(g => g.destroyed);
				behaviours.RemoveAll(mb => mb.destroyed);
			}
			now += dt;
			if (WWW.inFlight > 0)
				Thread.Sleep(20);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Ceiling(seconds / 0.02 - 1e-6);
			for (int i = 0; i < frames; i++)
				Frame();
		}

		// Life cycle: a component's Awake runs the first time its object is active in hierarchy,
		// OnEnable/OnDisable follow the object's activity and the component's enabled flag.
		internal enum Hook { Awake, OnEnable, Start, Update, FixedUpdate, OnGUI, OnDisable }

		static readonly Dictionary<Type, MethodInfo[]> hooks = new Dictionary<Type, MethodInfo[]>();

		static MethodInfo[] hooksOf(Type type)
		{
			if (hooks.TryGetValue(type, out MethodInfo[] found))
				return found;
			string[] names = Enum.GetNames(typeof(Hook));
			found = new MethodInfo[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				for (Type t = type; found[i] == null && t != typeof(MonoBehaviour); t = t.BaseType)
					found[i] = t.GetMethod(names[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			return hooks[type] = found;
		}

		static object call(MonoBehaviour mb, Hook hook)
		{
			MethodInfo m = hooksOf(mb.GetType())[(int)hook];
			if (m == null)
				return null;
			try
			{
				return m.Invoke(mb, null);
			}
			catch (TargetInvocationException x)
			{
				report(x.InnerException);
				return null;
			}
		}

		static void each(Hook hook)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (hooksOf(mb.GetType())[(int)hook] != null && mb.started && mb.enabled && mb.gameObject.live && !mb.destroyed)
					call(mb, hook);
			}
		}

		internal static void report(Exception x)
		{
			Print("Exception: " + x.GetType().Name + ": " + x.Message);
			foreach (string line in (x.StackTrace ?? string.Empty).Split('\n').Where(l => !l.Contains(" System.Reflection.") && !l.Contains(" UnityEngine.Engine.") && !l.Contains(" UnityEngine.Coroutine.")).Take(3))
				Print(line.TrimEnd());
		}

		// Brings the life cycle of g and its children in step with their activity.
		internal static void refresh(GameObject g)
		{
			if (loading || g.destroyed)
				return;
			bool active = g.activeInHierarchy;
			if (active && !g.live)
				activate(g);
			else if (!active && g.live)
				deactivate(g);
			foreach (Transform child in g.transform.children.ToArray())
				refresh(child.gameObject);
		}

		internal static void added(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			if (!loading && mb.gameObject.live)
				activate(mb.gameObject);
		}

		static void activate(GameObject g)
		{
			g.live = true;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed)
					continue;
				if (!g.live)
					return;
				if (!mb.awoken)
				{
					mb.awoken = true;
					call(mb, Hook.Awake);
				}
				if (g.live && mb.enabled && !mb.enabledCalled)
				{
					mb.enabledCalled = true;
					call(mb, Hook.OnEnable);
				}
			}
		}

		static void deactivate(GameObject g)
		{
			g.live = false;
			foreach (Component c in g.components.ToArray())
			{
				if (c is MonoBehaviour mb)
					disable(mb);
			}
		}

		static void disable(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines)
			{
				if (ReferenceEquals(co.owner, mb))
					co.done = true;
			}
			if (mb.enabledCalled)
			{
				mb.enabledCalled = false;
				call(mb, Hook.OnDisable);
			}
		}

		internal static void enabledChanged(MonoBehaviour mb)
		{
			if (loading || !mb.awoken || !mb.gameObject.live)
				return;
			if (mb.enabled && !mb.enabledCalled)
			{
				mb.enabledCalled = true;
				call(mb, Hook.OnEnable);
			}
			else if (!mb.enabled && mb.enabledCalled)
			{
				mb.enabledCalled = false;
				call(mb, Hook.OnDisable);
			}
		}

		internal static void destroy(Object o)
		{
			if ((object)o != null && !o.destroyed)
				doomed.Add(o);
		}

		static void kill(Object o)
		{
			if (o.destroyed)
				return;
			// Destroying a Transform does nothing here and reports nothing, while Unity refuses it
			// with an error.
			if (o is GameObject g)
			{
				g.transform.parent?.children.Remove(g.transform);
				bury(g);
			}
			else if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
					disable(mb);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void bury(GameObject g)
		{
			if (g.live)
				deactivate(g);
			g.destroyed = true;
			foreach (Component c in g.components)
				c.destroyed = true;
			foreach (Transform child in g.transform.children.ToArray())
				bury(child.gameObject);
		}

		internal static Coroutine startCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine);
			coroutines.Add(co);
			co.step();
			return co;
		}
	}

	public static class Time
	{
		public static float time => (float)Engine.now;
		/// <summary>
		/// Fixed at 0.02 scaled by timeScale, unlike Unity, where deltaTime is the measured length
		/// of the last frame.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
		public static float timeScale { get; set; } = 1;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A coroutine resumes after Update: `null` next frame, WaitForSeconds after that much game
	// time, WWW when done, a nested IEnumerator runs to its end first.
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object wait;
		double until;
		int since;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		internal bool ready()
		{
			switch (wait)
			{
				case WaitForSeconds _: return Engine.now >= until - 1e-6;
				case WWW www: return www.isDone && Engine.frame > since;
				default: return Engine.frame > since;
			}
		}

		internal void step()
		{
			while (!done && stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception x)
				{
					Engine.report(x);
					done = true;
					return;
				}
				if (!more)
				{
					stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator inner)
				{
					stack.Push(inner);
					continue;
				}
				wait = top.Current;
				since = Engine.frame;
				if (wait is WaitForSeconds w)
					until = Engine.now + w.seconds;
				return;
			}
			done = true;
		}
	}
}
