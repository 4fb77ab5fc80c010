using System.Collections.Generic;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// GenerateExchangeLabelsResult is built with an empty Items list, so Items is never null right
    /// after construction.
    /// </summary>
    public class GenerateExchangeLabelsResult
    {
        public GenerateExchangeLabelsResult()
        {
            // Items starts empty; on success it must be filled, as the remark on Items states.
            Items = new List<GenerateExchangeLabelsResultItem>();
        }

        /// <summary>
        /// Code decides how far GeneratedCount and Items can be trusted.
        /// </summary>
        public GenerateExchangeLabelsResultCode Code { get; set; }

        /// <summary>
        /// This property is only useful when <see cref="Code"/> is <see langword="Success"/>.
        /// </summary>
        public int GeneratedCount { get; set; }

        /// <summary>
        /// All provided systems to generate exchange labels output a list o items (or null when error). Some systems list more than one exchange label per item, others just a single exchange label per
        /// list items. This list must not be empty when <see cref="Code"/> is <see langword="Success"/>.
        /// </summary>
        public List<GenerateExchangeLabelsResultItem> Items { get; set; }
    }
}
