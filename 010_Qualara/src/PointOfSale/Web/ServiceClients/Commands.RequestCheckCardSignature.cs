/*
 * Command to check the card signature of the operation with this id.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class RequestCheckCardSignatureCommand : ICommand
{
	public required string OperationId { get; set; }
}
