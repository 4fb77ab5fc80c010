/*
 * Request for the status of one email bulk operation by id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class GetEmailBulkOperationStatusRequest : IRequest
{
	public required int OperationId { get; set; }
}
