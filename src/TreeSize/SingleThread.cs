using System;
using System.Threading;



namespace Cysaren.TreeSize
{
    /// <summary>
    /// This class generalizes Thread in a way that arguments and return values of
    /// Task are available as public fields and that the delegate for execution is bound.
    /// </summary>
    public class SingleThread<T> : ISingleThread
    {
        private Thread         m_WorkerThread;
        private T              m_ReferencedObject;
        private                ThreadStart m_Task;



        /// <summary>
        /// Occurs when Task has been executed.
        /// </summary>
        public event TreeSizeEventHandler<T> ThreadFinished;



        /// <summary>
        /// Ctor ...
        /// </summary>
        public SingleThread(ThreadStart pTask, T pReferencedObject)
        {
            Task             = pTask;
            ReferencedObject = pReferencedObject;
            WorkerThread     = new Thread(DoWork);
            // As a background thread, a scan that is still running does not keep the process alive
            // after the UI closes. Below-normal priority leaves the UI thread ahead of the worker.
            WorkerThread.Priority     = ThreadPriority.BelowNormal;
            WorkerThread.IsBackground = true;
        }



        private Thread WorkerThread
        {
            get { return m_WorkerThread; }
            set { m_WorkerThread = value; }
        }



        /// <summary>
        /// Gets or sets the referenced object.
        /// </summary>
        public T ReferencedObject
        {
            get { return m_ReferencedObject; }
            set { m_ReferencedObject = value; }
        }



        /// <summary>
        /// Gets or sets the delegate to execute on this thread.
        /// </summary>
        public ThreadStart Task
        {
            get { return m_Task; }
            set { m_Task = value; }
        }



        /// <summary>
        /// Starts execution of thread continuing to run after this instance's method has returned.
        /// </summary>
        public void Start()
        {
            // A Thread can be started only once; a second Start throws ThreadStateException, so
            // each run needs a new instance.
            WorkerThread.Start();
        } // Start
        
        
        
        /// <summary>
        /// Aborts thread.
        /// </summary>
        public void Abort()
        {
            WorkerThread.Abort();
        }



        /// <summary>
        /// Aborts thread and waits for it to return or termination.
        /// </summary>
        public void AbortAndWait()
        {
            Abort();
            // Join has no timeout and blocks until the aborted worker has ended.
            WorkerThread.Join();
        }



        private void DoWork()
        {
            Task();
            // Raised on the worker thread, and only when Task returns normally; an exception or an
            // abort skips it. Handlers that touch controls must marshal to the UI thread.
            OnThreadFinished();
        }



        protected virtual void OnThreadFinished()
        {
            if (ThreadFinished != null)
            {
                EventArgs<T> Args = new EventArgs<T>();
                Args.ReferencedObject = ReferencedObject;
                ThreadFinished(this, Args);
            }
        }
    }
}
