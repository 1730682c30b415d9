namespace PSI
{
    using System.Data;

    /// <summary>
    /// Defines a single method CaptureState that returns a snapshot of the data.
    /// </summary>
    public interface ITakeSnapshots
    {
        /// <summary>
        /// Return a new object that will represent the current snapshot
        /// of the object that implements this interface.
        /// </summary>
        /// <returns>A new replicate object of the data</returns>
        DataSet CaptureState();
    }
}
