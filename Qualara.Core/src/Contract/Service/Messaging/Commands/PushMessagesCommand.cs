/*
 * Carries a batch of message records to the messaging API service, which answers with a
 * PushMessageResult.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Batching;
using Qualara.Core.Data;
using Qualara.Core.Validation.Guards.Validators;
using Qualara.Core.Validation.Guards;
using System.Linq;

namespace Qualara.Core.Contract.Service.Messaging.Commands
    ;

[GlobalDatabaseContext]
public class PushMessagesCommand : Command<IMessagingApiService, PushMessageResult>
{
    public required MessageData[] Messages { get; init; }

    public override void Validate()
    {
        // A null array and an empty array both fail this check, so at least one message is
        // required.
        Verify.Ensure(this, it => it.Messages)
            .Satisfies(arg => arg != null && arg.Any());
    }

    protected override Response<PushMessageResult> ApplyImpl(
        IMessagingApiService service)
        => service.PushMessages(this);
}
