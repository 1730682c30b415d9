using PsiData;
using System;
using System.Linq;

namespace PSI
{
    /// <summary>
    /// Used by the Controller class to watch for events.
    /// </summary>
    internal class ControllerEventHandler : IDisposable
    {
        private readonly UInt64 _eventClientHandle;
        private bool _subscribed;

        /// <summary>
        /// Constructor that sets up the event handling.
        /// </summary>
        public ControllerEventHandler()
        {
            // A zero handle means setup failed. The handler then stays unsubscribed, never waits
            // on the interface and never closes it.
            _eventClientHandle = SharedEvents.EventSetUpInterface();
            _subscribed = _eventClientHandle != 0;
        }
        /// <summary>
        /// Ensure resources are cleaned up
        /// </summary>
        ~ControllerEventHandler()
        {
                // This passes false, but Dispose(bool) closes the interface either way. A handler
                // that is never disposed still releases its handle when finalized.
                Dispose(false);
        }
        /// <summary>
        /// Wait on the event handle.
        /// </summary>
        /// <param name="timeout">Amount of time to wait</param>
        public PsiDataEventWaitStatus WaitOnEvent(Int32 timeout)
        {
            // When unsubscribed, the caller gets EventWaitQuit with an empty event list instead of
            // an exception. The timeout is ignored in that case.
            if (_subscribed)
            {
                return SharedEvents.EventWaitInterface(timeout, _eventClientHandle);
            }
            else
            //return an Empty status if we are not subscribed.
            return new PsiDataEventWaitStatus() { result = PsiDataEventWaitResult.EventWaitQuit, optaneEvents = Enumerable.Empty<PsiDataOptaneEvent>() };
        }

        #region IDisposable Support
        private bool _disposedValue = false; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            // Second and later calls do nothing, so the event client handle is closed at most
            // once.
            if (_disposedValue) return;
            if (_subscribed)
            {
                SharedEvents.IsiEventCloseInterface(_eventClientHandle);
                _subscribed = false;
            }

            _disposedValue = true;
        }
        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
            // Once disposed explicitly, the finalizer is skipped. The handle is already closed at
            // that point.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
