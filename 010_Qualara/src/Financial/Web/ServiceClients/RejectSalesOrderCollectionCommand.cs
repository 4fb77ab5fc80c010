// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that collection be rejected for one sales order.
/// </summary>
public class RejectSalesOrderCollectionCommand : ICommand
{
    public required int SalesOrderId { get; set; }
}
