/*
 * Sends an SMS text to the listed actor phones in the context of an entity relation and returns a
 * SendSmsResult; all three members are required, though an empty list still meets that rule.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SendFinancialSmsMessageCommand : ICommandWithResult<SendSmsResult>
{
    public required IList<SmsActorPhoneDescriptor> ActorPhoneDescriptors
    {
        get;
        set;
    }
    public required SmsEntityRelation EntityRelation
    {
        get;
        set;
    }
    public required string Text
    {
        get;
        set;
    }
}
