/*
 * Request naming one accounting number series instance by its required integer Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingNumberSeriesInstanceRequest : IRequest
{
    public required int Id { get; set; }
}
