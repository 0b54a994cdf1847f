/*
 * Runs callbacks after a delay on one MonoBehaviour, checked each frame in Update. Post stores an
 * item due on real or scaled time. Update fires due items, reschedules repeating ones by their
 * interval and drops those that reached their count. Cancel removes an item by the id that Post
 * returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    /// <summary>
    /// Delayed and repeated callbacks. Post2Really counts real time, Post2Scale scaled time; a
    /// repeat count of -1 repeats until Cancel. The callback gets how many times it has run.
    /// </summary>
    public class Timer : TMonoSingleton<Timer>
    {
        private class TimerItem
        {
            public int id;
            public Action<int> callback;
            public float interval;
            public float nextTime;
            public int repeatCount;
            public int runCount;
            public bool isRealtime;
        }

        private List<TimerItem> m_Items = new List<TimerItem>();
        private int m_NextId = 1;

        public int Post2Really(Action<int> callback, float delay, int repeatCount = 1)
        {
            return Post(callback, delay, repeatCount, true);
        }

        public int Post2Scale(Action<int> callback, float delay, int repeatCount = 1)
        {
            return Post(callback, delay, repeatCount, false);
        }

        public void Cancel(int id)
        {
            m_Items.RemoveAll(t => t.id == id);
        }

        private int Post(Action<int> callback, float delay, int repeatCount, bool isRealtime)
        {
            TimerItem item = new TimerItem();
            // Ids start at 1 and only grow, so -1 never names a timer.
            item.id = m_NextId++;
            item.callback = callback;
            item.interval = delay;
            item.repeatCount = repeatCount;
            item.isRealtime = isRealtime;
            item.nextTime = Now(isRealtime) + delay;
            m_Items.Add(item);
            return item.id;
        }

        private static float Now(bool isRealtime)
        {
            return isRealtime ? Time.realtimeSinceStartup : Time.time;
        }

        private void Update()
        {
            // This loops over a copy so that callbacks may Post or Cancel. The Contains check
            // skips items that were cancelled earlier in the same pass.
            foreach (TimerItem item in m_Items.ToArray())
            {
                if (!m_Items.Contains(item) || Now(item.isRealtime) < item.nextTime)
                {
                    continue;
                }
                item.runCount++;
                // Example: repeatCount 3 runs with counts 1, 2 and 3 and is removed on the third;
                // 0 or -1 never passes this test and repeats.
                if (item.repeatCount > 0 && item.runCount >= item.repeatCount)
                {
                    m_Items.Remove(item);
                }
                else
                {
                    // Adding the interval to the old due time keeps a late frame from shifting
                    // later runs; each item runs at most once per frame.
                    item.nextTime += item.interval;
                }
                if (item.callback != null)
                {
                    item.callback(item.runCount);
                }
            }
        }
    }
}
