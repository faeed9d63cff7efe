using System;
using System.Collections.Generic;
using System.Threading;
using RalleNix.Debug;

namespace RalleNix.Miscellaneous
{
    /// <summary>
    /// This class implements a simple task manager to schedule and execute
    /// callback methods.  This class runs two threads executing on the ThreadPool.
    /// One thread handles 'ready' tasks; the other thread looks for 'scheduled' tasks whose
    /// interval delay has elapsed.
    /// </summary>
    public class TaskManager
    {
        #region Data Members
        /// <summary>
        /// Callbacks take no arguments and return nothing, and any exception they throw is
        /// swallowed in Task.Handle.
        /// </summary>
        public delegate void TaskCallback();

        private List<Task> tasks = new List<Task>();
        /// <summary>
        /// Ready tasks are a stack, so the most recently readied task runs first.
        /// </summary>
        private Stack<Task> ready = new Stack<Task>();
        /// <summary>
        /// This lock guards both tasks and ready.
        /// </summary>
        object csList = new object();

        private Thread processThread = null;
        private Thread executeThread = null;

        /// <summary>
        /// Logging state, the single instance, the shutdown flag and the ID counter are all static
        /// and shared across the process.
        /// </summary>
        static private bool LogsOn = false;
        static private TaskManager This = null;
        static private bool bShutDown = false;
        /// <summary>
        /// IDs start at 1 and increase by one with each AddTask, so -1 can never be a valid ID.
        /// </summary>
        static private int ID = 0;
        #endregion Data Members

        #region Instantiation
        /// <summary>
        /// The constructor.
        /// </summary>
        private TaskManager()
        {
            // Logging is on only when the property equals exactly "1".
            LogsOn = Configuration.GetProperty("logtaskmanager").Equals("1");

            // Create the thread that processes the task list for any tasks whose scheduled execution time has lapsed.
            processThread = new Thread(new ThreadStart(ProcessTasks));
            if (processThread != null)
            {
                processThread.IsBackground = true;
                processThread.Start();
            }

            // Create the thread that launches a 'ready' task.
            executeThread = new Thread(new ThreadStart(ExecuteTasks));
            if (executeThread != null)
            {
                executeThread.Priority = ThreadPriority.BelowNormal;
                executeThread.IsBackground = true;
                executeThread.Start();
            }
        }

        /// <summary>
        /// This method starts up the manager.
        /// </summary>
        static public void Start()
        {
            // Start is not locked, so two threads calling it at the same time could each create a
            // manager.
            if (This == null)
            {
                This = new TaskManager();
            }
        }

        /// <summary>
        /// This method shuts down the manager.
        /// </summary>
        static public void Stop()
        {
            if (This != null)
            {
                This.Shutdown();
            }
        }
        #endregion Instantiation

        #region Public Methods
        /// <summary>
        /// This method used to add a periodic task.
        /// </summary>
        /// <param name="callbackFn">The method/delegate to callback to upon expiration.</param>
        /// <param name="interval">The duration of the interval, in milliseconds.  If zero, execution should occur asap; if -1, only execute once.</param>
        /// <param name="desc">The application's description of the task.</param>
        /// <returns>A unique identifier or -1 on failure.</returns>
        static public int AddTask(TaskCallback callbackFn, double interval, string desc)
        {
            return AddTask(callbackFn, interval, false, desc);
        }

        /// <summary>
        /// This method used to add a periodic task.
        /// </summary>
        /// <param name="callbackFn">The method/delegate to callback to upon expiration.</param>
        /// <param name="interval">The duration of the interval, in milliseconds.  If zero, execution should occur asap; if -1, only execute once.</param>
        /// <returns>A unique identifier or -1 on failure.</returns>
        static public int AddTask(TaskCallback callbackFn, double interval, bool bOnetime, string desc)
        {
            // After shutdown, every AddTask returns -1 and the manager is never restarted.
            if (bShutDown)
                return -1;

            if (This == null)
            {
                Start();
            }
            if (LogsOn)
                Logging.Log("TaskManager.AddTask - " + desc);

            Task task = new Task();
            if (task != null)
            {
                task.ID = ++ID;
                task.callback = callbackFn;
                task.interval = interval;
                task.bOnetime = bOnetime;
                task.Desc = desc;
                task.ScheduleNext();

                lock (This.csList)
                {
                    // A zero interval goes straight to the ready stack and never joins the
                    // scheduled list, so it runs once. Nonzero intervals are scheduled.
                    if (interval == 0)
                        This.ready.Push(task);
                    else
                        This.tasks.Add(task);
                }

                if (LogsOn)
                    Logging.Log(string.Format("\t returned {0}", task.ID));
                return task.ID;
            }
            return -1;
        }
        
        /// <summary>
        /// This method used to remove a (scheduled) task from the task manager.
        /// </summary>
        /// <param name="ID">The unique identifier corresponding to the task.</param>
        /// <returns>A boolean indicating the success or failure of this operation.</returns>
        static public bool RemoveTask(int ID)
        {
            if (LogsOn)
                Logging.Log(string.Format("TaskManager.RemoveTask ID={0}", ID));

            if (bShutDown)
                return false;

            if (This == null)
            {
                Start();
            }

            bool result = false;

            try
            {
                lock (This.csList)
                {
                    for (int ndx = 0; ndx < This.tasks.Count; ndx++)
                    {
                        Task task = This.tasks[ndx];
                        if (task.ID == ID)
                        {
                            // Only scheduled tasks can be removed. A task already pushed to ready
                            // still runs.
                            This.tasks.Remove(task);
                            result = true;
                            break;
                        }
                    }
                }
            }
            catch
            {
            }
            if (LogsOn)
                Logging.Log(string.Format("\t returned {0}", result));

            return result;
        }

        /// <summary>
        /// This method clears out the data structures of any remaining tasks.
        /// </summary>
        private void Shutdown()
        {
            if (!bShutDown)
            {
                // The flag is set first so the worker loops stop and AddTask and RemoveTask are
                // refused.
                bShutDown = true;

                lock (csList)
                {
                    ready.Clear();
                    tasks.Clear();
                }

                if (processThread != null)
                {
                    // Aborting raises ThreadAbortException in each worker, and both workers catch
                    // it.
                    processThread.Abort();
                    processThread = null;
                }
                if (executeThread != null)
                {
                    executeThread.Abort();
                    executeThread = null;
                }
            }
        }
        #endregion Public Methods

        #region Worker Threads

        /// <summary>
        /// This worker thread executes the tasks on the ready list.
        /// </summary>
        private void ExecuteTasks()
        {
            if (LogsOn)
                Logging.Log("TaskManager.ExecuteTasks starting.");
            const int NDX_EXECUTOR_SLEEP = 1 * 1000;    // Every 1 sec.
            try
            {
                while (!bShutDown)
                {
                    Thread.Sleep(NDX_EXECUTOR_SLEEP);
                    // The Count check is made outside the lock, and the Pop inside it.
                    while (ready.Count != 0 && !bShutDown)
                    {
                        Task task = null;
                        lock (csList)
                        {
                            task = ready.Pop();
                        }
                        if (task != null)
                        {
                            if (LogsOn)
                                Logging.Log(string.Format("EXECUTING task ID={0}", task.ID));
                            // Handle runs outside the lock so a slow callback never blocks
                            // scheduling or AddTask.
                            task.Handle();
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                if (LogsOn)
                    Logging.Log(string.Format("TaskManager.ExecuteTasks caught exception {0}", ex.Message));
            }
            finally
            {
                if (LogsOn)
                    Logging.Log("TaskManager.ExecuteTasks exiting.");
            }
        }

        /// <summary>
        /// This worker thread executes each task in the scheduled queue and determines if it
        /// is ready for execution.
        /// </summary>
        private void ProcessTasks()
        {
            if (LogsOn)
                Logging.Log("TaskManager.ProcessTasks starting.");
            const int NDX_TASKLIST_SLEEP = 10 * 1000;    // Every 10 sec.
            try
            {
                while (!bShutDown)
                {
                    // Timing is only accurate to about the 10-second scan. For example, a 1000 ms
                    // interval runs roughly every 10 to 11 seconds.
                    Thread.Sleep(NDX_TASKLIST_SLEEP);

                    // Execute through all of the tasks currently in the task list.
                    lock (csList)
                    {
                        for (int i = 0; i < This.tasks.Count; i++)
                        {
                            Task task = This.tasks[i];

                            // If the next scheduled run has elapsed, move it to the 'ready' list.
                            if (task.nxtRun < DateTime.Now)
                            {
                                if (LogsOn)
                                    Logging.Log(string.Format("SCHEDULING task ID={0}", task.ID));
                                ready.Push(task);
                            }
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (Exception ex)
            {
                if (LogsOn)
                    Logging.Log(string.Format("TaskManager.ProcessTasks caught exception {0}", ex.Message));
            }
            finally
            {
                if (LogsOn)
                    Logging.Log("TaskManager.ProcessTasks exiting.");
            }
        }
        #endregion Worker Threads

    }
}
