/*
 * Command that cancels a card reader operation, identified by a required string operation id.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class CancelCardReaderOperationCommand : ICommand, IRequest, IPolymorphicModel
{
    public required string OperationId { get; set; }
}
