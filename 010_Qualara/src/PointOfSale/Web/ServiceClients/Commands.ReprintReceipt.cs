/*
 * Command naming, by string id, the operation whose receipt to reprint.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class ReprintReceiptCommand : ICommand
{
	public required string OperationId { get; set; }
}
