// Stand-in for the Unity engine: coroutines (Coroutine, the yield instructions) and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, EndOfFrame, Child, Www }

		internal MonoBehaviour m_owner;
		internal IEnumerator m_root;
		internal string m_methodName;
		internal bool m_done;
		internal Wait m_wait;
		internal int m_frame;		// not before this frame
		internal float m_until;		// WaitForSeconds: game time to reach
		internal WWW m_www;
		internal readonly List<Coroutine> m_waiters = new List<Coroutine>();

		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> s_running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
			s_running.Add(c);
			Step(c);
			return c;
		}

		// Runs the body to its next yield and records what it waits for.
		static void Step(Coroutine c)
		{
			if (c.m_done) return;
			bool more;
			try { more = c.m_root.MoveNext(); }
			catch (Exception e) { Player.Report(e); more = false; }
			if (c.m_done) return;
			if (!more) { Finish(c); return; }

			object y = c.m_root.Current;
			// Anything not matched below, WaitForFixedUpdate included, waits only for the next
			// frame here. Unity resumes after WaitForFixedUpdate only once the next physics step
			// has run.
			c.m_wait = Coroutine.Wait.Frame;
			c.m_frame = Time.frameCount + 1;
			if (y is WaitForSeconds)
			{
				c.m_wait = Coroutine.Wait.Seconds;
				c.m_until = Time.time + ((WaitForSeconds)y).m_seconds;
			}
			else if (y is WaitForEndOfFrame)
			{
				c.m_wait = Coroutine.Wait.EndOfFrame;
				if (!Player.s_inEndOfFrame) c.m_frame = Time.frameCount;
			}
			else if (y is WWW)
			{
				c.m_wait = Coroutine.Wait.Www;
				c.m_www = (WWW)y;
			}
			else
			{
				Coroutine child = y as Coroutine;
				if (y is IEnumerator) child = Start(c.m_owner, (IEnumerator)y, null);
				if (child != null && !child.m_done)
				{
					c.m_wait = Coroutine.Wait.Child;
					child.m_waiters.Add(c);
				}
			}
		}

		static void Finish(Coroutine c)
		{
			c.m_done = true;
			s_running.Remove(c);
			foreach (Coroutine w in c.m_waiters.ToArray()) Step(w);	// a waiting parent goes on at once
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in s_running.ToArray())
				if (c.m_owner == (object)owner && which(c))
				{
					c.m_done = true;
					s_running.Remove(c);
				}
		}

		// After Update: resumes what waits for a frame, for time or for a download.
		internal static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in s_running.ToArray())
			{
				if (c.m_done || Time.frameCount < c.m_frame) continue;
				bool ready;
				switch (c.m_wait)
				{
					case Coroutine.Wait.Frame: ready = !endOfFrame; break;
					case Coroutine.Wait.Seconds: ready = !endOfFrame && Time.time + 1e-4f >= c.m_until; break;
					case Coroutine.Wait.Www: ready = !endOfFrame && c.m_www.isDone; break;
					case Coroutine.Wait.EndOfFrame: ready = endOfFrame; break;
					default: ready = false; break;
				}
				if (ready) Step(c);
			}
		}
	}
}
