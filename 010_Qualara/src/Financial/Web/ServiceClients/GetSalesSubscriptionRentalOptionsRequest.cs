using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Get all rental options for a subscription.
    /// </summary>
    public class GetSalesSubscriptionRentalOptionsRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// When Period is unset, options are not narrowed to a usage period.
        /// </summary>
        public Optional<RentalOptionUsagePeriod> Period { get; set; }

        public required int SubscriptionId { get; set; }
    }
}
