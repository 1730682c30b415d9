/*
 * Event data naming an update by its number, reason and time, all fixed at construction.
 */
using System;

namespace PSI
{
    public class PsiSystemDataChangedEventArgs : EventArgs
    {
        public PsiSystemDataChangedEventArgs(int updateNumber, string updateReason, DateTime updateTime)
        {
            UpdateNumber = updateNumber;
            UpdateReason = updateReason;
            UpdateTime = updateTime;
        }

        public int UpdateNumber { get; }
        public string UpdateReason { get; }
        public DateTime UpdateTime { get; }
    }
}
