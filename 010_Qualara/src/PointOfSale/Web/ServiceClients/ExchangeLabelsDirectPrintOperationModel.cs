/*
 * Groups the exchange labels sent to direct printing as one operation.
 */
using System.Collections.Generic;

#nullable enable

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <remarks>All properties must be set.</remarks>
    public class ExchangeLabelsDirectPrintOperationModel
    {
        /// <summary>
        /// Labels starts as an empty list, so callers can add labels without allocating it first.
        /// </summary>
        public ExchangeLabelsDirectPrintOperationModel()
        {
            Labels = new List<ExchangeLabelDirectPrintModel>();
        }

        public List<ExchangeLabelDirectPrintModel> Labels { get; set; }
    }
}
