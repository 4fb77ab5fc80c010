// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that accounting be rebooked for one purchase invoice, named by PurchaseInvoiceId.
/// </summary>
public class RebookPurchaseInvoiceAccountingCommand : ICommand
{
    public required int PurchaseInvoiceId { get; set; }
}
