// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that a purchase invoice approval request be rejected with a comment.
/// </summary>
public class RejectPurchaseInvoiceApprovalCommand : ICommand
{
    /// <summary>
    /// Both members are required, though with nullable checks disabled Comment can still be set to
    /// null.
    /// </summary>
    public required int ApprovalRequestId { get; set; }

    /// <summary>
    /// Komunikat dla zamawiającego
    /// </summary>
    public required string Comment { get; set; }
}
