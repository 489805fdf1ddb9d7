using System;
using System.Collections.Generic;
using UnityEngine;

// Timers that tick on their own hidden behaviour (a GameObject "IceTimer", re-created after a level load destroyed it
// together with the timers still waiting), so they work before anything else is set up.
public class IceTimer
{
    static TimerRunner runner;

    float interval, elapsed;
    int repeat;
    Action onTick, onComplete;

    // Calls onTick after each interval and onComplete after the repeat-th tick (repeat <= 0: ticks forever).
    public static void Start(float interval, int repeat, Action onTick, Action onComplete)
    {
        if (runner == null) runner = new GameObject("IceTimer").AddComponent<TimerRunner>();
        runner.timers.Add(new IceTimer { interval = interval, repeat = repeat, onTick = onTick, onComplete = onComplete });
    }

    // At most one tick a frame; true once complete.
    bool Advance(float dt)
    {
        elapsed += dt;
        if (elapsed < interval) return false;
        elapsed -= interval;
        if (onTick != null) onTick();
        if (--repeat != 0) return false;
        if (onComplete != null) onComplete();
        return true;
    }

    class TimerRunner : MonoBehaviour
    {
        internal readonly List<IceTimer> timers = new List<IceTimer>();

        // Timers started during this update begin on the next one.
        void Update()
        {
            foreach (IceTimer timer in timers.ToArray())
            {
                if (timer.Advance(Time.deltaTime)) timers.Remove(timer);
            }
        }
    }
}
