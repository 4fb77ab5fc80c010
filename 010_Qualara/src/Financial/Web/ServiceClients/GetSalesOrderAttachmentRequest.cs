/*
 * Request for one sales order attachment by its required int Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderAttachmentRequest : IRequest
{
	public required int Id { get; set; }
}
