namespace PSI
{
    /// <summary>
    /// An interface to signal if an object knows about the SystemDataModel
    /// it was created by.
    /// </summary>
    public interface IKnowSystemDataModel
    {
        /// <summary>
        /// Gets a value indicating whether the SystemDataModel object is a snapshot.
        /// </summary>
        /// <value>true if the SystemDataModel Object is a snapshot</value>
        bool IsSnapShot { get; }

        /// <summary>
        /// Gets the SystemDataModel that this object knows about.
        /// </summary>
        /// <value>The SystemDataModel</value>
        PsiSystemDataModel SystemDataModel { get; }
    }
}
