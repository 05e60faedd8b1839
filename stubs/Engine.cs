// Stand-in for the Unity player loop: scene loading, the frame (Start, FixedUpdate with physics,
// Update, coroutines, LateUpdate, deferred Destroy), scaled time and coroutines by name. The host
// (the example, or a test) calls StandInHost.Load and StandInHost.Frame; Unity is not on these
// machines, see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>Scaled seconds since the host started.</summary>
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1;
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public static class StandInHost
	{
		private const float FixedStep = 0.02f;
		/// <summary>Messages and coroutines that threw, each written to standard error.</summary>
		public static int Errors { get; private set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		private static bool loading;
		private static double fixedClock;
		private static int frame;

		private class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public IEnumerator body;
			public float until;
			public int frame;
			public bool stopped;
		}

		/// <summary>Clears the scene, lets build make the new one, then wakes its active objects.</summary>
		public static void Load(Action build)
		{
			foreach (GameObject g in objects.ToArray()) g.Remove();
			behaviours.Clear();
			doomed.Clear();
			routines.Clear();
			Physics.contacts.Clear();
			// While loading is set, Awaken does nothing, so behaviours added inside build wake
			// only when the loop below runs, unlike Unity, where AddComponent on an active object
			// calls Awake before returning.
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null) Awaken(g);
		}

		/// <summary>Runs one frame that lasts the given unscaled seconds.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			float dt = seconds * Time.timeScale;
			Time.time += dt;
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Runs(b) && !b.started)
				{
					b.started = true;
					// A Start written as a coroutine is invoked here but never stepped, so its
					// body does not run, unlike Unity, which runs such a Start as a coroutine.
					Call(b, "Start");
				}
			for (fixedClock += dt; fixedClock >= FixedStep - 1e-6; fixedClock -= FixedStep)
			{
				Time.deltaTime = FixedStep;
				Send("FixedUpdate");
				Physics.Step(FixedStep);
			}
			Time.deltaTime = dt;
			Send("Update");
			foreach (Routine r in routines.ToArray())
				if (!r.stopped && r.frame != frame && Ready(r)) Step(r);
			routines.RemoveAll(r => r.stopped);
			Send("LateUpdate");
			foreach (var d in doomed.ToArray())
				if (d.at <= Time.time)
				{
					doomed.Remove(d);
					Reap(d.obj);
				}
		}

		internal static IEnumerable<GameObject> Active() { return objects.Where(g => g.activeInHierarchy).ToArray(); }

		private static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		private static void Send(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (Runs(b) && b.started) Call(b, message);
		}

		/// <summary>Calls Awake once on each behaviour of an active scene object and its children.</summary>
		internal static void Awaken(GameObject g)
		{
			if (loading || !g.inScene || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>().ToArray())
				if (!b.awoken)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		private static void Reap(Object obj)
		{
			if (obj is GameObject g)
			{
				g.transform.parent = null;
				g.Remove();
			}
			else if (obj is Component c && !c.destroyed)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			behaviours.RemoveAll(b => b.destroyed);
		}

		/// <summary>Calls a method by name, private ones too; false when the target has none.</summary>
		internal static bool Call(object target, string name, object value = null)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			Invoke(m, target, value);
			return true;
		}

		private static object Invoke(MethodInfo m, object target, object value)
		{
			try
			{
				return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Fault(e.InnerException);
				return null;
			}
		}

		private static void Fault(Exception e)
		{
			Errors++;
			Console.Error.WriteLine(e);
		}

		private static MethodInfo Method(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[(type, name)] = m;
			}
			return m;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, string name, object value)
		{
			MethodInfo m = Method(owner.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			IEnumerator body = Invoke(m, owner, value) as IEnumerator;
			if (body != null)
			{
				Routine r = new Routine { owner = owner, name = name, body = body };
				routines.Add(r);
				Step(r);
			}
			return new Coroutine();
		}

		internal static void StopRoutines(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == (object)owner && r.name == name) r.stopped = true;
		}

		private static bool Ready(Routine r)
		{
			if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
			{
				r.stopped = true;
				return false;
			}
			if (r.body.Current is CustomYieldInstruction c) return !c.keepWaiting;
			return Time.time >= r.until;
		}

		private static void Step(Routine r)
		{
			r.frame = frame;
			try
			{
				// Yielding a Coroutine is treated like yielding null, so the routine resumes next
				// frame, unlike Unity, which waits for that coroutine to finish.
				if (!r.body.MoveNext()) r.stopped = true;
				else if (r.body.Current is WaitForSeconds w) r.until = Time.time + w.seconds;
				else r.until = 0;
			}
			catch (Exception e)
			{
				r.stopped = true;
				Fault(e);
			}
		}
	}
}
