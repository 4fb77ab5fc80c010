/*
 * Command to abort the card reader operation with this id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RequestAbortCardReaderOperationCommand : ICommand
{
	public required string OperationId { get; set; }
}
