using System;
using Qualara.Core.Contract.DataExistence;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Represents the result of a data existence check for inventory usage in a relevant kind regarding the requested entity type.
    /// Indicates success if relevant kind could be fetched; Otherwise indicates failure.
    /// </summary>
    public class InventoryDataExistenceResult
    {       
        /// <summary>
        /// True if data was found; Otherwise false
        /// </summary>
        public System.Nullable<bool> HasData { get; set; }

        /// <summary>
        /// Kind of reference the hasData is calculated from
        /// </summary>
        public InventoryDataExistenceKind RelatedEntityKind { get; set; }

        /// <summary>
        /// Result code for interpretation of the result
        /// </summary>
        public DataExistenceResultCode ResultCode { get; set; }
    }
}
