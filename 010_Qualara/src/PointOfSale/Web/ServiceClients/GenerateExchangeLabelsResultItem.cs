using System.Collections.Generic;
using Qualara.PointOfSale.Web.ServiceClients;

#nullable enable

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GenerateExchangeLabelsResultItem
    {
        /// <summary>
        /// ExchangeLabels starts empty, so one item can be filled with one or more labels.
        /// </summary>
        public GenerateExchangeLabelsResultItem()
        {
            ExchangeLabels = new List<ExchangeLabel>();
        }

        /// <summary>
        /// All provided systems to generate exchange labels output a list o items (or null when error).  Some systems list more than one exchange label per item, others just a single exchange label per list item. 
        /// This list must not be empty when <see cref="GenerateExchangeLabelsResultCode">Success</see>.
        /// </summary>
        public List<ExchangeLabel> ExchangeLabels { get; set; }
    }
}
