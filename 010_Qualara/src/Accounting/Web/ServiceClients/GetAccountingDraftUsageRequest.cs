/*
 * Request pairing a draft Id with a string Identifier, and both must be set.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingDraftUsageRequest : IRequest
{
    public required int DraftId { get; set; }

    public required string Identifier { get; set; }
}
