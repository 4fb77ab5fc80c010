/*
 * Holds a nullable annual percentage rate and period payment amount for a label entry's instalment
 * details.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class LabelDraftEntryInstalmentDetails
    {
        public decimal? AnnualPercentageRate { get; set; }
        public decimal? PeriodPaymentAmount { get; set; }
    }
}
