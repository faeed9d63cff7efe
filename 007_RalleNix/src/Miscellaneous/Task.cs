using System;

namespace RalleNix.Miscellaneous
{
    /// <summary>
    /// This is one callback entry. nxtRun starts at MinValue, which counts as already due.
    /// </summary>
    public class Task
    {
        public TaskManager.TaskCallback callback = null;
        public DateTime nxtRun = DateTime.MinValue;
        public double interval = 0;
        public int ID = 0;
        public string Desc = string.Empty;
        public bool bOnetime = false;

        /// <summary>
        /// Schedule the next execution.
        /// </summary>
        public void ScheduleNext()
        {
            // A negative interval leaves nxtRun unchanged.
            if (interval == 0)
                nxtRun = DateTime.Now;
            else if (interval > 0)
                nxtRun = DateTime.Now.Add(TimeSpan.FromMilliseconds(interval));
        }

        /// <summary>
        /// This method handles the given task.
        /// </summary>
        public void Handle()
        {
            if (callback != null)
            {
                try
                {
                    // Exceptions are swallowed so one failing callback cannot end the executor
                    // thread.
                    callback.Invoke();
                }
                catch
                {
                }
            }
            // One-time tasks and tasks with a negative interval are removed from the scheduled
            // list after they run. Others are rescheduled from the current time, so any drift
            // accumulates.
            if (bOnetime || interval < 0)
                TaskManager.RemoveTask(ID);
            else
                ScheduleNext();
        }
    }
}
