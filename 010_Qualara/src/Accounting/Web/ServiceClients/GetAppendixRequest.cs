/*
 * Request naming one appendix by its required integer Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAppendixRequest : IRequest
{
    public required int Id { get; set; }
}
