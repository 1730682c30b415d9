/*
 * Event data that carries no values; only the event itself matters.
 */
using System;

namespace PSI
{
    public class PsiDriverBusyEventArgs : EventArgs
    {
        public PsiDriverBusyEventArgs()
        {
        }
    }
}
