using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// The list is created in the constructor so a result with no appendix findings is an empty
    /// list, not null.
    /// </summary>
    public class StockDraftEntriesValidationResult
    {
        public StockDraftEntriesValidationResult()
        {
            AppendixValidationResults = new List<StockAppendixValidationResult>();
        }

        public IList<StockAppendixValidationResult> AppendixValidationResults { get; set; }

        /// <summary>
        /// True when at least one appendix contains both errors and warnings that should be highlighted separately
        /// </summary>
        public bool HasWarnings { get; set; }
    }
}
