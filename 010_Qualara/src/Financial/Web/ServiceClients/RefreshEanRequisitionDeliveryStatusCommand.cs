// Generated
#nullable disable

using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that the delivery status be refreshed for one requisition, named by RequisitionId.
/// </summary>
public class RefreshEanRequisitionDeliveryStatusCommand : ICommand
{
    public required int RequisitionId { get; set; }
}
