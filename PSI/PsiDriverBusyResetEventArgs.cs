using System;

namespace PSI
{
    /// <summary>
    /// class for driver busy reset event
    /// </summary>
    public class PsiDriverBusyResetEventArgs : EventArgs
    {
        /// <summary>
        /// Carries no data; the event itself is the signal.
        /// </summary>
        public PsiDriverBusyResetEventArgs()
        { }
    }
}
