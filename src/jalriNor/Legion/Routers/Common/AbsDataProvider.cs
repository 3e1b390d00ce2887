using System;

namespace jalriNor.Legion.Routers.Common
{
    /// <summary>
    /// Data Provider
    /// </summary>
    public abstract class AbsDataProvider : AbsProvider
    {
        // Provider Name
        public const string PROVIDER_DATA = "PROVIDER_DATA";
        // Action Name: Insert
        public const string ACTION_DATA_INSERT = "ACTION_DATA_INSERT";
        // Action Name: Delete
        public const string ACTION_DATA_DELETE = "ACTION_DATA_DELETE";
        // Action Name: Update
        public const string ACTION_DATA_UPDATE = "ACTION_DATA_UPDATE";
        // Action Name: Select
        public const string ACTION_DATA_SELECT = "ACTION_DATA_SELECT";

        /// <summary>
        /// Adds only the data provider and action name constants; subclasses provide
        /// RegisterActions.
        /// </summary>
        protected AbsDataProvider()
        {
   
        }
    }
}
