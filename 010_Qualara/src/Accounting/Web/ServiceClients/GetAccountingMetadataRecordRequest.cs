/*
 * Request naming one accounting metadata record by its required integer Id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingMetadataRecordRequest : IRequest
{
    public required int Id { get; set; }
}
