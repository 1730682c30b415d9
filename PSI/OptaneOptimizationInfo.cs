namespace PSI {
    using PsiData;

    /// <summary>
    /// Defines the <see cref="OptaneOptimizationInfo" /> class.
    /// </summary>
    public class OptaneOptimizationInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OptaneOptimizationInfo"/> class.
        /// </summary>
        /// <param name="lastOptimizationStart">The last optimization start.</param>
        /// <param name="lastOptimizationEnd">The last optimization end.</param>
        /// <param name="optimizationStart">The optimization start.</param>
        /// <param name="isMigrationInProgress">If migration is in progress.</param>
        public OptaneOptimizationInfo(long lastOptimizationStart, long lastOptimizationEnd, long optimizationStart, bool isMigrationInProgress) {
            // The three long values are stored as given, with no unit or ordering check between
            // start and end.
            this.LastOptimizationStart = lastOptimizationStart;
            this.LastOptimizationEnd = lastOptimizationEnd;
            this.OptimizationStart = optimizationStart;
            // Reports whether a migration was running when the values were taken.
            this.IsMigrationInProgress = isMigrationInProgress;
        }

        /// <summary>
        /// Gets the last optimization start.
        /// </summary>
        public long LastOptimizationStart { get; private set; }

        /// <summary>
        /// Gets the last optimization end.
        /// </summary>
        public long LastOptimizationEnd { get; private set; }

        /// <summary>
        /// Gets the optimization start.
        /// </summary>
        public long OptimizationStart { get; private set; }

        /// <summary>
        /// Gets if migration is in progress.
        /// </summary>
        public bool IsMigrationInProgress { get; private set; }
    }
}
