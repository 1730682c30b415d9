/*
 * Event data holding the last update number involved in a compaction.
 */
using System;
namespace PSI
{
    public class PsiSystemDataCompactingEventArgs : EventArgs
    {
        public PsiSystemDataCompactingEventArgs(int lastUpdateNumber)
        {
            LastUpdateNumber = lastUpdateNumber;
        }

        public int LastUpdateNumber { get; }
    }
}
