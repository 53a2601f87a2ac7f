// A small replacement for the MEC coroutine library. Coroutines belong to no object: they run from
// the engine stand-in's frame, once Time.time reaches the time that they yielded.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal int id;
    }

    public static class Timing
    {
        private class Routine
        {
            public CoroutineHandle handle;
            public IEnumerator<float> steps;
            public float resumeAt;
        }

        private static readonly List<Routine> _routines = new List<Routine>();
        private static int _lastId;

        /// <summary>
        /// Runs the coroutine at once up to its first yield.
        /// </summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            var routine = new Routine { handle = new CoroutineHandle { id = ++_lastId }, steps = coroutine };
            _routines.Add(routine);
            Step(routine);
            return routine.handle;
        }

        /// <summary>
        /// The time that a coroutine yields to wait this long.
        /// </summary>
        public static float WaitForSeconds(float waitTime)
        {
            return Time.time + waitTime;
        }

        public static void KillCoroutines(CoroutineHandle handle)
        {
            _routines.RemoveAll(r => r.handle.id == handle.id);
        }

        internal static void KillAll()
        {
            _routines.Clear();
        }

        internal static void Update()
        {
            foreach (var routine in _routines.ToList())
            {
                if (_routines.Contains(routine) && Time.time >= routine.resumeAt)
                {
                    Step(routine);
                }
            }
        }

        private static void Step(Routine routine)
        {
            try
            {
                if (routine.steps.MoveNext())
                {
                    routine.resumeAt = routine.steps.Current;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
            _routines.Remove(routine);
        }
    }
}
