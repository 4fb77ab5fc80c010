/*
 * Request for one sales order quote attachment by its required Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuoteAttachmentRequest : IRequest
{
	public required int Id { get; set; }
}
