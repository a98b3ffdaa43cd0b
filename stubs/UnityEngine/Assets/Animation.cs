// Stand-in for UnityEngine's legacy Animation component and AnimationState (engine not available
// here): named states over AnimationClips; Play/PlayQueued/CrossFade/Blend/Stop; time advances in
// EngineUpdate with Time.deltaTime * speed; Once/Clamp stop at the clip's length, Loop wraps,
// PingPong reflects, ClampForever holds; clip events call the named method on the GameObject and
// the clip's float curves set component members.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine's legacy Animation component and its AnimationState. In EngineUpdate
    /// each enabled state fades its weight, advances its time by Time.deltaTime times speed, fires
    /// the clip events it passes over and applies the clip's float curves. Queued plays start only
    /// once no state is enabled. The three enums keep the values of Unity's enums.
    /// </summary>
    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    /// <summary>
    /// One clip on one Animation, under a name. It plays while `enabled`; `time` is not wrapped
    /// (a looping state's time keeps growing, as in the engine). True as a bool when non-null.
    /// </summary>
    public class AnimationState
    {
        internal Animation owner;
        private AnimationClip _clip;
        private string _name;
        private float _time;
        private bool _enabled;
        private bool _fresh;               // events exactly at the start time are still due
        private int generation;            // changes when the state is stopped or its time is set
        internal float fadeTarget;
        internal float fadeRate;           // weight per second, 0 = not fading
        internal bool stopWhenFaded;

        /// <summary>
        /// Unlike Unity's AnimationState, this stub has no blendMode, normalizedSpeed or
        /// AddMixingTransform, so every state's curves simply set their members in turn rather than
        /// being mixed or limited to part of a hierarchy.
        /// </summary>
        public float speed = 1f;
        public float weight;
        public WrapMode wrapMode;
        public int layer;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            _clip = clip;
            _name = name;
            wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
        }

        internal AnimationState CopyFor(Animation newOwner)
        {
            AnimationState s = (AnimationState)MemberwiseClone();
            s.owner = newOwner;
            return s;
        }

        public static implicit operator bool(AnimationState state)
        {
            return !ReferenceEquals(state, null);
        }

        public string name { get { return _name; } set { _name = value; } }
        public AnimationClip clip { get { return _clip; } }
        public float length { get { return _clip != null ? _clip.length : 0f; } }

        public float time
        {
            get { return _time; }
            set { _time = value; _fresh = true; generation++; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? _time / length : 0f; }
            set { time = value * length; }
        }

        /// <summary>A state plays while enabled (setting it true starts it where its time is).</summary>
        public bool enabled
        {
            get { return _enabled; }
            set { _enabled = value; if (!value) fadeRate = 0f; }
        }

        internal WrapMode EffectiveWrap
        {
            get
            {
                if (wrapMode != WrapMode.Default) return wrapMode;
                if (_clip != null && _clip.wrapMode != WrapMode.Default) return _clip.wrapMode;
                if (owner != null && owner.wrapMode != WrapMode.Default) return owner.wrapMode;
                return WrapMode.Once;
            }
        }

        internal void Rewind()
        {
            time = 0f;
        }

        internal void StopState()
        {
            enabled = false;
            _time = 0f;
            _fresh = true;
            generation++;
        }

        /// <summary>The clip-local time that `time` shows under the wrap mode.</summary>
        internal float SampleTime()
        {
            return WrapTime(_time, length, EffectiveWrap);
        }

        internal static float WrapTime(float t, float len, WrapMode mode)
        {
            if (len <= 0f) return 0f;
            if (mode != WrapMode.Loop && mode != WrapMode.PingPong) return Mathf.Clamp(t, 0f, len);
            float cycle = mode == WrapMode.Loop ? len : 2f * len;
            float m = t % cycle;
            if (m < 0f) m += cycle;
            return m > len ? cycle - m : m;
        }

        internal void Fade(float dt)
        {
            if (fadeRate <= 0f) return;
            weight = Mathf.MoveTowards(weight, fadeTarget, fadeRate * dt);
            if (weight == fadeTarget)
            {
                fadeRate = 0f;
                if (stopWhenFaded && weight <= 0f) StopState();
            }
        }

        internal void SetFade(float target, float seconds, bool stopAtZero)
        {
            stopWhenFaded = stopAtZero;
            if (seconds <= 0f)
            {
                weight = target;
                fadeRate = 0f;
                if (stopAtZero && target <= 0f) StopState();
                return;
            }
            fadeTarget = target;
            fadeRate = 1f / seconds;
        }

        /// <summary>Moves time by dt*speed, fires the events passed, applies curves, stops at the end.</summary>
        internal void Advance(float dt)
        {
            float from = _time;
            bool fromIncluded = _fresh;
            float to = _time + dt * speed;
            _time = to;
            _fresh = false;
            WrapMode mode = EffectiveWrap;
            float len = length;
            bool ended = mode == WrapMode.Once && ((speed >= 0f && to >= len) || (speed < 0f && to <= 0f));
            if (_clip != null && (weight > 0f || ended))
                _clip.Apply(owner.gameObject, ended ? (speed >= 0f ? len : 0f) : WrapTime(to, len, mode));
            int before = generation;
            if (to > from || (fromIncluded && to == from))
            {
                FireEvents(from, to, fromIncluded, len, mode);
                // An event may have stopped, restarted or moved this state, or destroyed the object.
                if (!_enabled || generation != before || owner == null || owner.gameObject == null) return;
            }
            if (ended) StopState();
        }

        private void FireEvents(float from, float to, bool fromIncluded, float len, WrapMode mode)
        {
            if (_clip == null || _clip.EventList.Count == 0) return;
            List<KeyValuePair<float, AnimationEvent>> due = new List<KeyValuePair<float, AnimationEvent>>();
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong)
            {
                if (len <= 0f) return;
                float cycle = mode == WrapMode.Loop ? len : 2f * len;
                long first = (long)Math.Floor(from / cycle);
                long last = Math.Min((long)Math.Floor(to / cycle), first + 1000);
                for (long k = first; k <= last; k++)
                {
                    foreach (AnimationEvent e in _clip.EventList)
                    {
                        float at = k * cycle + e.time;
                        AddIfDue(due, at, e, from, to, fromIncluded);
                        if (mode == WrapMode.PingPong && e.time > 0f && e.time < len)
                            AddIfDue(due, k * cycle + 2f * len - e.time, e, from, to, fromIncluded);
                    }
                }
            }
            else
            {
                float end = Math.Min(to, len);
                foreach (AnimationEvent e in _clip.EventList)
                    if (e.time <= end) AddIfDue(due, e.time, e, from, end, fromIncluded);
            }
            if (due.Count == 0) return;
            due.Sort((a, b) => a.Key.CompareTo(b.Key));
            int before = generation;
            foreach (KeyValuePair<float, AnimationEvent> d in due)
            {
                if (!_enabled || generation != before || owner == null || owner.gameObject == null) return;
                owner.FireEvent(d.Value);
            }
        }

        private static void AddIfDue(List<KeyValuePair<float, AnimationEvent>> due, float at, AnimationEvent e,
            float from, float to, bool fromIncluded)
        {
            if ((at > from || (fromIncluded && at == from)) && at <= to)
                due.Add(new KeyValuePair<float, AnimationEvent>(at, e));
        }
    }

    /// <summary>
    /// The legacy Animation component: a list of named states. `clip` is the default clip, which
    /// plays when the component becomes active if `playAutomatically` is set and no other call
    /// was made first.
    /// </summary>
    public class Animation : Behaviour, IEnumerable
    {
        private struct Queued { public string name; public PlayMode playMode; public float fade; }

        private List<AnimationState> states = new List<AnimationState>();
        private List<Queued> queue = new List<Queued>();
        private AnimationClip defaultClip;
        private int lastUpdateFrame = -2;
        private bool calledSinceUpdate;

        /// <summary>
        /// This stub has none of Unity's animatePhysics, cullingType or localBounds settings, so
        /// culling and physics timing never change how states advance here.
        /// </summary>
        public bool playAutomatically = true;
        public WrapMode wrapMode = WrapMode.Default;

        public AnimationClip clip
        {
            get { return defaultClip; }
            set { defaultClip = value; if (value != null && GetState(value.name) == null) AddClip(value, value.name); }
        }

        public AnimationState this[string name]
        {
            get { return GetState(name); }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                    if (s.enabled) return true;
                return false;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = GetState(name);
            return s != null && s.enabled;
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip == null) return;
            AnimationState old = GetState(newName);
            if (old != null) states.Remove(old);
            states.Add(new AnimationState(this, clip, newName));
        }

        public void RemoveClip(AnimationClip clip)
        {
            states.RemoveAll(s => s.clip == clip);
        }

        public bool Play()
        {
            return Play(PlayMode.StopSameLayer);
        }

        public bool Play(PlayMode mode)
        {
            if (defaultClip == null)
            {
                calledSinceUpdate = true;
                return false;
            }
            return Play(defaultClip.name, mode);
        }

        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            calledSinceUpdate = true;
            AnimationState s = Find(animation);
            if (s == null) return false;
            queue.Clear();
            StartState(s, mode, 0f);
            return true;
        }

        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            calledSinceUpdate = true;
            AnimationState s = Find(animation);
            if (s == null) return;
            queue.Clear();
            StartState(s, mode, fadeLength);
        }

        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
        {
            calledSinceUpdate = true;
            AnimationState s = Find(animation);
            if (s == null) return;
            s.enabled = true;
            s.SetFade(targetWeight, fadeLength, false);
        }

        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers,
            PlayMode mode = PlayMode.StopSameLayer)
        {
            return Enqueue(animation, queue, mode, 0f);
        }

        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f,
            QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer)
        {
            return Enqueue(animation, queue, mode, fadeLength);
        }

        /// <summary>
        /// Unity also offers Stop(string name), Rewind(), Rewind(string name), SyncLayer and
        /// GetClipCount on this component; this stub has only this whole-component Stop, which
        /// stops every state and clears the queue.
        /// </summary>
        public void Stop()
        {
            calledSinceUpdate = true;
            queue.Clear();
            foreach (AnimationState s in states) s.StopState();
        }

        /// <summary>Applies the curves of every enabled state at its current time.</summary>
        public void Sample()
        {
            foreach (AnimationState s in states.ToArray())
                if (s.enabled && s.weight > 0f && s.clip != null) s.clip.Apply(gameObject, s.SampleTime());
        }

        private AnimationState GetState(string name)
        {
            foreach (AnimationState s in states)
                if (s.name == name) return s;
            return null;
        }

        private AnimationState Find(string name)
        {
            AnimationState s = GetState(name);
            if (s == null)
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found! (on "
                    + (gameObject != null ? gameObject.name : "?") + ")");
            return s;
        }

        private AnimationState Enqueue(string animation, QueueMode queueMode, PlayMode mode, float fade)
        {
            calledSinceUpdate = true;
            AnimationState s = Find(animation);
            if (s == null) return null;
            if (queueMode == QueueMode.PlayNow)
            {
                s.Rewind();
                StartState(s, mode, fade);
                return s;
            }
            queue.Add(new Queued { name = animation, playMode = mode, fade = fade });
            RunQueue();
            return s;
        }

        /// <summary>Starts queued states once nothing else plays.</summary>
        private void RunQueue()
        {
            while (queue.Count > 0)
            {
                if (isPlaying) return;
                Queued q = queue[0];
                queue.RemoveAt(0);
                AnimationState s = GetState(q.name);
                if (s == null) continue;
                s.Rewind();
                StartState(s, q.playMode, q.fade);
            }
        }

        private void StartState(AnimationState s, PlayMode mode, float fade)
        {
            foreach (AnimationState o in states)
            {
                if (o == s || !o.enabled || (mode == PlayMode.StopSameLayer && o.layer != s.layer)) continue;
                if (fade > 0f) o.SetFade(0f, fade, true);
                else o.StopState();
            }
            if (!s.enabled)
            {
                s.Rewind();
                if (fade > 0f) s.weight = 0f;
            }
            s.enabled = true;
            s.SetFade(1f, fade, false);
        }

        /// <summary>Calls the event's method on this GameObject's scripts with the argument it takes.</summary>
        internal void FireEvent(AnimationEvent e)
        {
            if (string.IsNullOrEmpty(e.functionName)) return;
            if (!AnimationEventCall.Send(gameObject, e.functionName, e))
                Debug.LogWarning("AnimationEvent '" + e.functionName + "' on object '" + gameObject.name + "' has no receiver!");
        }

        protected internal override void EngineUpdate()
        {
            // The default clip plays when the component comes (back) into the live scene, unless a
            // call was made first (as Play right after Instantiate overrides it in the engine).
            bool cameBack = Time.frameCount > lastUpdateFrame + 1;
            lastUpdateFrame = Time.frameCount;
            if (cameBack && !calledSinceUpdate && playAutomatically && defaultClip != null && GetState(defaultClip.name) != null)
                Play(defaultClip.name);
            calledSinceUpdate = false;

            float dt = Time.deltaTime;
            foreach (AnimationState s in states.ToArray())
            {
                if (!s.enabled || !states.Contains(s)) continue;
                s.Fade(dt);
                if (s.enabled) s.Advance(dt);
                if (this == null || gameObject == null) return;
            }
            RunQueue();
        }

        protected internal override void EngineCopied(Component source)
        {
            List<AnimationState> copied = new List<AnimationState>();
            foreach (AnimationState s in states) copied.Add(s.CopyFor(this));
            states = copied;
            queue = new List<Queued>(queue);
            lastUpdateFrame = -2;
            calledSinceUpdate = false;
        }
    }
}
