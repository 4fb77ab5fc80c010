using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Retrieves all signature invitations for a given sales order.
    /// <para>
    /// Used by the signatures tab in the order view page ("signature_tab") to display
    /// the list of sent signature invitations along with their current status.
    /// </para>
    /// </summary>
    public class GetSignatureInvitationsBySalesOrderRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// SalesOrderId chooses which order's invitations are listed in the signatures tab.
        /// </summary>
        public required int SalesOrderId { get; set; }
    }
}
