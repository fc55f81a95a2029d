// Stand-in for Unity's coroutine scheduler and yield instructions, over simulated time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waiting;
		internal int frame;
		internal float until;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => !predicate();
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting => predicate();
	}

	static class Coroutines
	{
		internal enum Phase { Update, Fixed, EndOfFrame }
		internal class Invocation { internal MonoBehaviour owner; internal string method; internal float at, repeat; }

		static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new ArgumentNullException(nameof(routine));
			var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(routine);
			running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(Predicate<Coroutine> which)
		{
			foreach (var c in running.Where(x => which(x)).ToList()) { c.done = true; running.Remove(c); }
		}

		internal static void Clear() { running.Clear(); invokes.Clear(); }

		// Runs the coroutine until it yields something that makes it wait.
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); Finish(c); return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.stack.Push(nested); continue; }
				c.waiting = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}

		static void Finish(Coroutine c) { c.done = true; running.Remove(c); }

		static bool Ready(Coroutine c, Phase phase)
		{
			switch (c.waiting)
			{
				case WaitForFixedUpdate _: return phase == Phase.Fixed;
				case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
				case WaitForSeconds _: return phase == Phase.Update && Time.time >= c.until - 1e-5f && Time.frameCount > c.frame;
				case CustomYieldInstruction w: return phase == Phase.Update && !w.keepWaiting;
				case Coroutine other: return phase == Phase.Update && other.done;
				default: return phase == Phase.Update && Time.frameCount > c.frame;
			}
		}

		internal static void Resume(Phase phase)
		{
			foreach (var c in running.ToList())
				if (!c.done && Ready(c, phase)) Step(c);
		}

		internal static void RunInvokes()
		{
			foreach (var i in invokes.ToList())
			{
				if (i.at > Time.time + 1e-5f || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat >= 0) i.at += Math.Max(i.repeat, 1e-4f); else invokes.Remove(i);
				if (i.owner.gameObject.activeInHierarchy) Messages.Call(i.owner, i.method);
			}
		}
	}
}
