/*
 * Builds a tree of storage status in which each node keeps the worst status seen among itself and
 * the children appended to it. Create makes a node with an empty child list. AppendElement raises
 * the node's Status to the child's when the child is more severe, and records the child if it is
 * not Normal.
 */
using System.Collections.Generic;

namespace PSI
{
    public class StorageState
    {
        #region Constructor

        private StorageState()
        {
        }

        #endregion Constructor

        #region Properties
        public List<StorageState> DegradedElements { get; private set; }

        public PsiTableData Element { get; private set; }

        public bool IsDegraded
        {
            get { return !IsNormal; }
        }

        public bool IsNormal
        {
            get { return Status == StorageStatusDomain.Normal; }
        }

        public StorageStatusDomain Status { get; private set; }

        #endregion Properties

        #region Methods
        public static StorageState Create(PsiTableData element, StorageStatusDomain status)
        {
            return new StorageState
            {
                Element = element,
                Status = status,
                DegradedElements = new List<StorageState>()
            };
        }

        /// <summary>
        /// Example: a Normal node given a Warning child becomes Warning, and an Error child then
        /// makes it Error. A later Warning child leaves it at Error but is still added to
        /// DegradedElements. Changes made to a child after it is appended do not flow back to this
        /// node.
        /// </summary>
        public void AppendElement(StorageState newElement)
        {
            if (IsMoreDegraded(newElement))
            {
                Status = newElement.Status;
            }
            if (newElement.IsDegraded)
            {
                DegradedElements.Add(newElement);
            }
        }

        /// <summary>
        /// Ranks Normal below Warning below Error. Any other pair, including two equal statuses,
        /// gives false.
        /// </summary>
        public bool IsMoreDegraded(StorageState statusToCheck)
        {
            switch (Status)                                                             //  current status
            {
                case StorageStatusDomain.Normal:
                    switch (statusToCheck.Status)                                       //  new status
                    {
                        case StorageStatusDomain.Warning:
                        case StorageStatusDomain.Error:
                            return true;
                    }
                    break;
                case StorageStatusDomain.Warning:
                    switch (statusToCheck.Status)                                       //  new status
                    {
                        case StorageStatusDomain.Error:
                            return true;
                    }
                    break;
                case StorageStatusDomain.Error:
                    break;
            }
            return false;
        }
        #endregion Methods
    }
}
