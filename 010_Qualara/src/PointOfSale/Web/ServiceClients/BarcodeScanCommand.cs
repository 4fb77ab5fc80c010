/*
 * Command that sends scanned data along with the id of the app instance it came from; both strings
 * are required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class BarcodeScanCommand : ICommand, IRequest, IPolymorphicModel
{
    public required string AppInstanceId { get; set; }
    public required string Data { get; set; }
}
