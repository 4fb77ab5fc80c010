using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Get all attachments for a subscription.
    /// </summary>
    public class GetSalesSubscriptionAttachmentsRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// The attachments are fetched for this one subscription id.
        /// </summary>
        public required int SalesSubscriptionId { get; set; }
    }
}
