// Stand-in for part of the Unity engine: coroutines and the things a coroutine can wait for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	// A yielded object that finishes on its own (WWW): the coroutine blocks on WaitUntilDone and resumes the next frame.
	public interface IYieldDone
	{
		bool isDone { get; }
		void WaitUntilDone();
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true, and progress always 1, unlike Unity, where a level load reports progress
		/// and finishes on a later frame.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int priority { get; set; }
		/// <summary>
		/// Setting this to false changes nothing here; in Unity it holds a scene load at progress
		/// 0.9, with isDone false, until it is set back to true.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { Frame, Seconds, Other, EndOfFrame, Fixed }

		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator root;
		internal readonly string methodName;
		readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal Wait wait;
		internal int resumeFrame;
		internal double resumeTime;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			this.owner = owner;
			this.root = root;
			this.methodName = methodName;
			stack.Push(root);
		}

		internal bool Ready(Engine.Phase phase)
		{
			if (Time.frames < resumeFrame) return false;
			switch (wait)
			{
				case Wait.Frame: return phase == Engine.Phase.Coroutines;
				case Wait.Seconds: return phase == Engine.Phase.Coroutines && Time.timeD + Engine.TimeEpsilon >= resumeTime;
				case Wait.Other: return phase == Engine.Phase.Coroutines && (waitFor == null || waitFor.done);
				case Wait.EndOfFrame: return phase == Engine.Phase.EndOfFrame;
				case Wait.Fixed: return phase == Engine.Phase.Fixed;
			}
			return false;
		}

		// Runs the routine up to its next yield (nested enumerators run inside it).
		internal void Step()
		{
			while (!done)
			{
				IEnumerator top = stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish();
					return;
				}
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					if (stack.Count == 0) Finish();
					continue;
				}
				object y = top.Current;
				if (y is IYieldDone io)
				{
					try { io.WaitUntilDone(); }
					catch (Exception e) { Debug.LogException(e); }
					SetWait(Wait.Frame, Engine.NextFrame);
				}
				else if (y is IEnumerator nested && !(y is YieldInstruction))
				{
					stack.Push(nested);
					continue;
				}
				else if (y is WaitForSeconds ws)
				{
					SetWait(Wait.Seconds, Engine.NextFrame);
					resumeTime = Time.timeD + ws.seconds;
				}
				else if (y is Coroutine other)
				{
					SetWait(Wait.Other, Engine.NextFrame);
					waitFor = other;
				}
				else if (y is WaitForEndOfFrame)
					SetWait(Wait.EndOfFrame, Engine.InFrame && Engine.CurrentPhase >= Engine.Phase.EndOfFrame ? Time.frames + 1 : Time.frames);
				else if (y is WaitForFixedUpdate)
					SetWait(Wait.Fixed, Engine.InFrame && Engine.CurrentPhase >= Engine.Phase.Fixed ? Time.frames + 1 : Time.frames);
				else
					SetWait(Wait.Frame, Engine.NextFrame);
				return;
			}
		}

		// A coroutine that waits for this one goes on at once, as in Unity.
		void Finish()
		{
			done = true;
			Engine.ResumeWaitersOf(this);
		}

		void SetWait(Wait w, int frame)
		{
			wait = w;
			resumeFrame = frame;
			waitFor = null;
		}
	}
}
