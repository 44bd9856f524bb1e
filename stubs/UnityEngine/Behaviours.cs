// Stand-in for the engine's scripts and coroutines (UnityEngine): Behaviour, MonoBehaviour, Coroutine,
// YieldInstruction and WaitForSeconds, written for this game's build.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized]
		internal bool started;

		// Runs the routine up to its first yield now; the player loop resumes it after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(this, routine);
			c.Advance();
			if (!c.done)
				PlayerLoop.coroutines.Add(c);
			return c;
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// `yield return null` (or any other object) waits for the next frame, WaitForSeconds for game
	// time, a Coroutine for its end; a yielded IEnumerator runs nested at once.
	public sealed class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		int frame;
		double until;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Push(routine);
		}

		// Resumes when due; returns whether it ran. It stops with its behaviour's object.
		internal bool Tick()
		{
			if (owner.destroyed)
				done = true;
			if (done || frame >= PlayerLoop.frame || Time.now + 1e-6 < until || (waitFor != null && !waitFor.done))
				return false;
			Advance();
			return true;
		}

		internal void Advance()
		{
			frame = PlayerLoop.frame;
			until = 0;
			waitFor = null;
			while (stack.Count > 0)
			{
				IEnumerator top = stack.Peek();
				if (!top.MoveNext())
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds)
					until = Time.now + ((WaitForSeconds)y).seconds;
				waitFor = y as Coroutine;
				return;
			}
			done = true;
		}
	}

	// Finds and calls script messages (Awake, Update, OnMouseDown...) by name, public or not.
	static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			MethodInfo m;
			if (cache.TryGetValue((type, name, argCount), out m))
				return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo x in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length == argCount)
					{
						m = x;
						break;
					}
			cache[(type, name, argCount)] = m;
			return m;
		}

		internal static bool Has(MonoBehaviour b, string name) { return Find(b.GetType(), name, 0) != null; }

		// With a value, a one-parameter method that takes it is preferred to a parameterless one.
		internal static void Send(MonoBehaviour b, string name, params object[] value)
		{
			MethodInfo m = value.Length == 1 ? Find(b.GetType(), name, 1) : null;
			if (m == null || !Accepts(m.GetParameters()[0].ParameterType, value[0]))
			{
				m = Find(b.GetType(), name, 0);
				value = Array.Empty<object>();
			}
			if (m == null)
				return;
			object r = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, value, null);
			if (r is IEnumerator)
				b.StartCoroutine((IEnumerator)r);
		}

		static bool Accepts(Type t, object v) { return v == null ? !t.IsValueType : t.IsInstanceOfType(v); }
	}
}
