/*
 * Carries an exception raised outside a normal call; the single-argument constructor leaves
 * UpdateNumber at 0 and UpdateTime at its default.
 */
using System;

namespace PSI
{
    public class PsiOutOfBandErrorEventArgs : EventArgs
    {
        public PsiOutOfBandErrorEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public PsiOutOfBandErrorEventArgs(int updateNumber, Exception exception, DateTime updateTime)
        {
            UpdateNumber = updateNumber;
            Exception = exception;
            UpdateTime = updateTime;
        }

        public Exception Exception { get; }
        public int UpdateNumber { get; }
        /// <summary>
        /// Unlike the other members, this can be set after construction.
        /// </summary>
        public DateTime UpdateTime { get; set; }
    }
}
