using System;
using System.Threading;
using System.Threading.Tasks;

namespace PSI
{
    /// <summary>
    /// Calls the handler over and over with the interval between calls, on a background task, until
    /// Stop.
    /// </summary>
    public class PollingManager
    {
        private readonly CancellationTokenSource cancellationTokenSource;
        private readonly Action handler;
        private readonly TimeSpan interval;

        public PollingManager(Action handler, TimeSpan interval)
        {
            this.handler = handler;
            this.interval = interval;
            cancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>
        /// Stop after Start has ended throws ObjectDisposedException, which is ignored here.
        /// </summary>
        ~PollingManager()
        {
            try
            {
                Stop();
            }
            catch (ObjectDisposedException)
            {
                // If the cancellation token source has been disposed, ignore the exception
            }
        }

        private void CancellableTask(object taskState)
        {
            CancellationTokenSource cts = (CancellationTokenSource)taskState;
            // Cancelling breaks the wait with OperationCanceledException, which Start catches.
            while (!cts.IsCancellationRequested)
            {
                // An exception from the handler must neither end the loop nor escape Start, an
                // async void method; the handler records its own errors.
                try
                {
                    handler();
                }
                catch (Exception)
                {
                }
                Task.Delay(interval, CancellationToken.None).Wait(cancellationTokenSource.Token);
            }
        }

        /// <summary>
        /// Can be started only once, since the token source is disposed when the task ends.
        /// </summary>
        public async void Start()
        {
            try
            {
                await Task.Factory.StartNew(CancellableTask, cancellationTokenSource);
            }
            catch (OperationCanceledException)
            {
                // Ignore cancellation exceptions
            }
            finally
            {
                cancellationTokenSource.Dispose();
            }
        }

        public void Stop()
        {
            cancellationTokenSource.Cancel();
        }
    }
}
