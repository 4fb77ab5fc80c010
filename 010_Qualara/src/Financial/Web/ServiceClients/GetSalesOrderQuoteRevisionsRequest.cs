/*
 * Request for the revisions of one quote; the required modifier forces every object initializer to
 * set QuoteId.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetSalesOrderQuoteRevisionsRequest : IRequest
{
    public required int QuoteId { get; set; }
}
