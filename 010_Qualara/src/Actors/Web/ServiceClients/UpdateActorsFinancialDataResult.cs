/*
 * Result that groups per-item outcomes into two lists, one for active subscriptions and one for
 * loyalty point counts.
 */
using Qualara.Actors.Web.ServiceClients;


namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateActorsFinancialDataResult
    {
        /// <summary>
        /// Starts both lists empty rather than null, so callers can add or iterate at once.
        /// </summary>
        public UpdateActorsFinancialDataResult(){ 
            ActiveSubscriptionsUpdateResults = new List<UpdateActorsExternalDataResultItem>();
            LoyaltyPointsCountResults = new List<UpdateActorsExternalDataResultItem>();
        }

        public IList<UpdateActorsExternalDataResultItem> ActiveSubscriptionsUpdateResults { get; set; }

        public IList<UpdateActorsExternalDataResultItem> LoyaltyPointsCountResults { get; set; }
    }
}
