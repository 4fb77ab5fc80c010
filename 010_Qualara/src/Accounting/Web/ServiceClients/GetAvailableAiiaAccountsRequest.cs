/*
 * Request for the Aiia accounts available to one import accounting draft.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAvailableAiiaAccountsRequest : IRequest
{
    public required int ImportAccountingDraftId { get; set; }
}
