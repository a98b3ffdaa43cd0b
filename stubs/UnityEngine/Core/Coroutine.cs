// Stand-in for UnityEngine's coroutine types (engine not available here): Coroutine, YieldInstruction,
// WaitForSeconds, WaitForEndOfFrame, and how a yielded value makes a coroutine wait.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in only: a yielded object that implements this holds its coroutine while
    /// KeepWaiting is true (WWW implements it as !isDone).</summary>
    internal interface IYieldWait
    {
        bool KeepWaiting { get; }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour host;
        internal readonly IEnumerator routine;
        internal bool done;

        private int resumeFrame;
        private float resumeTime;
        private int endOfFrame = -1;
        private IYieldWait waitOn;
        private object waitIsDone;
        private Coroutine child;
        private readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine(MonoBehaviour host, IEnumerator routine)
        {
            this.host = host;
            this.routine = routine;
        }

        /// <summary>Ready to take its next step: in the coroutine pass after Update, or (endOfFramePass)
        /// at the end of the frame for WaitForEndOfFrame.</summary>
        internal bool Ready(bool endOfFramePass)
        {
            if (done || child != null)
            {
                return false;
            }
            if (endOfFrame >= 0)
            {
                return endOfFramePass && Time.frameCount >= endOfFrame;
            }
            if (endOfFramePass || Time.frameCount < resumeFrame || Time.time < resumeTime)
            {
                return false;
            }
            if (waitOn != null)
            {
                return !waitOn.KeepWaiting;
            }
            if (waitIsDone != null)
            {
                PropertyInfo p = waitIsDone.GetType().GetProperty("isDone");
                return (bool)p.GetValue(waitIsDone);
            }
            return true;
        }

        /// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
        internal void Resume()
        {
            resumeTime = float.NegativeInfinity;
            endOfFrame = -1;
            waitOn = null;
            waitIsDone = null;
            while (!done)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more)
                {
                    Finish();
                    return;
                }
                if (done)
                {
                    return;
                }
                object y = routine.Current;
                Coroutine nested = y as Coroutine;
                if (y is IEnumerator)
                {
                    nested = host.StartCoroutine((IEnumerator)y);
                }
                if (nested != null)
                {
                    if (nested.done)
                    {
                        continue;
                    }
                    child = nested;
                    nested.waiters.Add(this);
                    return;
                }
                resumeFrame = Time.frameCount + 1;
                if (y is WaitForSeconds)
                {
                    resumeTime = Time.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    endOfFrame = EngineHost.InEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
                }
                else if (y is IYieldWait)
                {
                    waitOn = (IYieldWait)y;
                }
                else if (y != null && y.GetType().GetProperty("isDone") is PropertyInfo p && p.PropertyType == typeof(bool))
                {
                    // Any yielded object with a bool isDone property waits here; Unity waits only
                    // for its own types, such as AsyncOperation, and resumes after one frame for
                    // other objects.
                    waitIsDone = y;
                }
                return;
            }
        }

        private void Finish()
        {
            done = true;
            foreach (Coroutine w in waiters.ToArray())
            {
                if (!w.done && w.child == this && !w.host.isDead)
                {
                    w.child = null;
                    w.Resume();
                }
            }
            waiters.Clear();
        }
    }
}
