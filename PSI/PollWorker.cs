/*
 * Wraps a ControllerEventHandler in a BackgroundWorker so callers can block on controller events
 * for a given timeout and have the handler disposed along with the worker.
 */
using System.ComponentModel;
using PsiData;

namespace PSI
{
    internal class PollWorker : BackgroundWorker
    {
        #region Member Variables
        private readonly ControllerEventHandler _controllerEventHandler;
        private bool _disposedValue = false;
        #endregion

        #region Creation
        public PollWorker()
        {
            _controllerEventHandler = new ControllerEventHandler();
        }
        #endregion

        #region Functions
        public PsiDataEventWaitStatus WaitOnEvent(int timeout)
        {
            return _controllerEventHandler.WaitOnEvent(timeout);
        }
        #endregion

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            // The flag keeps the handler from being disposed twice; base.Dispose still runs on
            // every call.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _controllerEventHandler.Dispose();
                }

                _disposedValue = true;
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
