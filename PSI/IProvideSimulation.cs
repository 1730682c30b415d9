namespace PSI
{
    using System;
    using System.Collections.Generic;
    using System.Data;

    /// <summary>
    /// Defines the object that can provide WhatIf simulation services for the
    ///  executing system.
    /// </summary>
    public interface IProvideSimulation
    {
        /// <summary>
        /// Indication that the simulation is no longer needed, stop it.
        /// </summary>
        void End();

        /// <summary>
        /// A request for the simulation to take action against the 
        /// newly updated dataset and actionRequest.
        /// </summary>
        /// <param name="actionRequest">The contents of the action request.</param>
        /// <param name="dataset">The latest state.</param>
        /// <param name="updateId">The updateId to mark updated data with.</param>
        void PostAction(Dictionary<String, object> actionRequest, DataSet dataset, int updateId);

        /// <summary>
        /// Informs the simulation system that a Load has been completed and
        /// that the provided dataset has been updated and is now the latest
        /// data.
        /// </summary>
        /// <param name="dataset">The latest data.</param>
        /// <param name="updateId">The updateId that was used in the operation.</param>
        void PostLoad(DataSet dataset, int updateId);

        /// <summary>
        /// A notification that an Update has been completed and that the provided
        /// dataset has been updated and is now the latest data.
        /// </summary>
        /// <param name="dataset">he latest data.</param>
        /// <param name="updateId">The updateId to mark updated data with</param>
        void PostUpdate(DataSet dataset, int updateId);

        /// <summary>
        /// A request for the simulation to take action against the 
        /// latest data(that is also provided) but before the action
        /// has been applied to the underlying dataset.
        /// This call either SUCCEEDS or FAILS.
        /// </summary>
        /// <param name="actionRequest">The contents of the action Request</param>
        /// <param name="dataset">The latest data</param>
        /// <param name="updateId">The updateId to mark updated data with.</param>
        /// <returns>true if the operation is allowed, else false and the system will fail</returns>
        bool PreAction(Dictionary<String, object> actionRequest, DataSet dataset, int updateId);

        /// <summary>
        /// Informs the simulation system that a Load is about to be performed
        /// and to provide any side effects that the simulation desires.
        /// </summary>
        /// <param name="dataset">The latest data.</param>
        /// <param name="updateId">The updateId to mark updated data with.</param>
        /// <returns>true if the operation can be performed, else false. </returns>
        bool PreLoad(DataSet dataset, int updateId);

        /// <summary>
        /// Informs the Simulation that an update has been requested but has not
        /// yet completed.
        /// </summary>
        /// <param name="dataset">The latest data.</param>
        /// <param name="updateId">The updateId that will be used for this round of data.</param>
        /// <returns>true if the operation should succeed, else false.</returns>
        bool PreUpdate(DataSet dataset, int updateId);

        /// <summary>
        /// Start the simulation, given a data camera system to 
        /// work with for changes.
        /// </summary>
        /// <param name="dataCamera">The interface to use to get the latest dataset.</param>
        /// <returns>true if the simulation started okay, else false</returns>
        bool Start(ITakeSnapshots dataCamera);
    }
}
