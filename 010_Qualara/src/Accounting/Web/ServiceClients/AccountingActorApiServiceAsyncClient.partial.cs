/*
 * Awaitable actor calls for the accounting module: one usage lookup that returns an EntityUsage
 * over AccountingActorUsageKind, and two messaging commands, for email queueing and SMS sending,
 * each with its own result type. All three mirror members of the inherited synchronous interface.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountingActorApiServiceAsyncClient : IAccountingActorApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<EntityUsage<AccountingActorUsageKind>>>> GetAccountingActorUsageAsync(GetAccountingActorUsageRequest request);

        [MustUseReturnValue]
        Task<Response<QueueEmailForAccountingActorsResult>> QueueEmailForAccountingActorsAsync(QueueEmailForAccountingActorsCommand command);

        [MustUseReturnValue]
        Task<Response<SendSmsInAccountingResult>> SendSmsInAccountingAsync(SendSmsInAccountingCommand command);
    }
}
