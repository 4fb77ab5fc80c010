// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that an overprice amount be regulated back on one invoice item.
/// </summary>
public class RegulatePurchaseBackOverpriceCommand : ICommand
{
    public required int InvoiceItemId { get; set; }

    public required decimal OverpriceAmount { get; set; }
}
