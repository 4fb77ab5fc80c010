using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Represents the result of retrieving all signature invitations for a given sales order.
    /// <para>
    /// API Usages:
    /// - Signatures tab in order view page: /#/sales-order/{id}/stock_id/...,tab,"signature_tab"
    /// </para>
    /// </summary>
    public class GetSignatureInvitationsBySalesOrderResult
    {
        /// <summary>
        /// The list starts empty so an order with no invitations returns an empty list, not null.
        /// </summary>
        public GetSignatureInvitationsBySalesOrderResult()
        {
            SignatureInvitations = new List<SignatureInvitationListItem>();
        }

        public List<SignatureInvitationListItem> SignatureInvitations { get; set; }
    }
}
