/*
 * Queues job structs and runs each one directly through IJob.Execute, on the calling thread and in
 * FIFO order, when DoRunning is called.
 */
using System.Collections.Generic;
using Unity.Jobs;

namespace ElsaFen.Execute
{
    public class UnsafeRunnable
    {
        private Queue<IJob> Jobs = new Queue<IJob>();
        public void Execute(IJob job)
        {
            Jobs.Enqueue(job);
        }

        public void DoRunning()
        {
            while (Jobs.TryDequeue(out var job))
            {
                job.Execute();
            }
        }
    }
}
