/*
 * Runs per-frame and timed callbacks. Register makes a Timer and adds it to one shared static
 * list. A TimerDriver component, made on its own GameObject when none exists, walks that list on
 * each Update. It passes each timer the frame's delta time, then marks the timer completed,
 * removes it and calls onComplete once the duration has passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BCFramewrok.Timer
{
    /// <summary>
    /// 计时器：每帧回调onUpdate，duration秒后回调onComplete；duration为0时永不结束
    /// </summary>
    public class Timer
    {
        public bool isCompleted;

        private float duration;
        private float elapsed;
        private Action onComplete;
        private Action<float> onUpdate;

        private static List<Timer> timers = new List<Timer>();
        private static TimerDriver driver;

        public static Timer Register(float duration, Action onComplete, Action<float> onUpdate = null)
        {
            // 场景被清空后重新创建驱动物体，旧的计时器随之作废
            if (driver == null)
            {
                timers.Clear();
                driver = new GameObject("TimerDriver").AddComponent<TimerDriver>();
            }

            Timer timer = new Timer() { duration = duration, onComplete = onComplete, onUpdate = onUpdate };
            timers.Add(timer);
            return timer;
        }

        private class TimerDriver : MonoBehaviour
        {
            private void Update()
            {
                // A copy is walked so that callbacks may register new timers, which start next
                // frame, and so that the removal below can run mid-loop.
                foreach (var timer in timers.ToArray())
                {
                    timer.onUpdate?.Invoke(Time.deltaTime);
                    timer.elapsed += Time.deltaTime;
                    // A duration of 0 or less never completes, so that timer stays in the list;
                    // isCompleted is set and the timer removed before onComplete runs.
                    if (timer.duration > 0 && timer.elapsed >= timer.duration)
                    {
                        timer.isCompleted = true;
                        timers.Remove(timer);
                        timer.onComplete?.Invoke();
                    }
                }
            }
        }
    }
}
