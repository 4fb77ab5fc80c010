/*
 * Sends an SMS whose message and organizational unit are required. The actor group, actor, debtor
 * category system name, entity relation and phone number are each wrapped in Optional, so any of
 * them can be omitted.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;

namespace Qualara.Accounting.Web.ServiceClients;

public class SendSmsInAccountingCommand : ICommandWithResult<SendSmsInAccountingResult>
{
    public Optional<int> ActorGroupId { get; set; }

    public Optional<int> ActorId { get; set; }

    public Optional<string> DebtorCategorySystemName { get; set; }
    public Optional<SmsEntityRelation> EntityRelation { get; set; }
    public required string Message { get; set; }
    public required int OrganizationalUnitId { get; set; }

    public Optional<string> PhoneNumber { get; set; }
}
