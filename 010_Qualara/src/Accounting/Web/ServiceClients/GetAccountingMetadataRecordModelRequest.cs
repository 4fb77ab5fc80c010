/*
 * Request for one metadata record model by its required Id, with an optional limit on which
 * properties are loaded.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingMetadataRecordModelRequest : IRequest
{
    public required int Id { get; set; }

    public Optional<AccountingMetadataRecordModelProperties> PropertiesToLoad { get; set; }
}
