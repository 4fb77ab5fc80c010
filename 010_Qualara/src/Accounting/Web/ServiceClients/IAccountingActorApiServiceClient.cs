/*
 * Synchronous accounting actor client with a usage lookup plus email queueing and SMS sending
 * commands, each answering with its own Response type; the async interface extends it with
 * Task-returning twins.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingActorApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetResult<EntityUsage<AccountingActorUsageKind>>> GetAccountingActorUsage(
            GetAccountingActorUsageRequest request);

        [MustUseReturnValue]
        Response<QueueEmailForAccountingActorsResult> QueueEmailForAccountingActors(
            QueueEmailForAccountingActorsCommand command);

        [MustUseReturnValue]
        Response<SendSmsInAccountingResult> SendSmsInAccounting(
            SendSmsInAccountingCommand command);
    }
}
