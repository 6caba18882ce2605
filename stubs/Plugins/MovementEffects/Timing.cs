// Stand-in for the More Effective Coroutines library (MovementEffects.Timing): coroutines of floats that a
// Timing component, created on first use, steps once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MovementEffects
{
    public class Timing : MonoBehaviour
    {
        // A yielded float is the Time.time to resume at (0, or any time already reached: the next frame);
        // NaN means "once the object given to WaitUntilDone is done". A coroutine resumes at the earliest
        // in the frame after the one in which it last ran.
        class Routine
        {
            public IEnumerator<float> body;
            public string tag;
            public float resumeAt;
            public Func<bool> waitFor;
            public int frame;
            public bool finished;
        }

        static Timing instance;
        static Func<bool> pendingWait;
        readonly List<Routine> routines = new List<Routine>();

        static Timing Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject("Timing").AddComponent<Timing>();
                return instance;
            }
        }

        public static void RunCoroutine(IEnumerator<float> coroutine)
        {
            RunCoroutine(coroutine, null);
        }

        public static void RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            Routine r = new Routine { body = coroutine, tag = tag };
            Instance.routines.Add(r);
            Advance(r);
        }

        public static void KillCoroutines(string tag)
        {
            if (instance == null)
                return;
            foreach (Routine r in instance.routines)
                if (r.tag == tag)
                    r.finished = true;
        }

        public static float WaitForSeconds(float seconds)
        {
            return Time.time + seconds;
        }

        public static float WaitUntilDone(WWW www)
        {
            pendingWait = () => www.isDone;
            return float.NaN;
        }

        public static float WaitUntilDone(AsyncOperation operation)
        {
            pendingWait = () => operation.isDone;
            return float.NaN;
        }

        static void Advance(Routine r)
        {
            r.frame = Time.frameCount;
            pendingWait = null;
            bool more = false;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            if (!more)
            {
                r.finished = true;
                return;
            }
            r.resumeAt = r.body.Current;
            r.waitFor = float.IsNaN(r.resumeAt) ? pendingWait : null;
            pendingWait = null;
        }

        static bool Ready(Routine r)
        {
            if (r.waitFor != null)
                return r.waitFor();
            return float.IsNaN(r.resumeAt) || Time.time >= r.resumeAt;
        }

        void Update()
        {
            // Coroutines started during this loop are appended and skipped (they ran this frame).
            for (int i = 0; i < routines.Count; i++)
            {
                Routine r = routines[i];
                if (!r.finished && r.frame != Time.frameCount && Ready(r))
                    Advance(r);
            }
            routines.RemoveAll(r => r.finished);
        }
    }
}
