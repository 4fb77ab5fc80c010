/*
 * Request for an Aiia integration URL that needs both a draft Id and redirection parameters.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAiiaIntegrationUrlRequest : IRequest
{
    public required int AccountingDraftId { get; set; }

    public required RedirectToQualaraParams RedirectionParams { get; set; }
}
