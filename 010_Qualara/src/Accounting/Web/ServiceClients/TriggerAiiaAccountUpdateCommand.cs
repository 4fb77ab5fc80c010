/*
 * Command carrying a required accounting draft id, and the reply type returning a Kind and an
 * AuthUrl string.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class TriggerAiiaAccountUpdateCommand : ICommand
{
    public required int AccountingDraftId { get; set; }
}

public class TriggerAiiaAccountUpdateResult
{
    public string AuthUrl { get; set; }
    public TriggerAiiaAccountUpdateResultKind Kind { get; set; }
}
