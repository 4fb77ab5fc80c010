/*
 * Declares the awaitable reminder setup client. It inherits the blocking get and update members
 * and adds Task versions of both: the read is wrapped in GetResult and the update returns only
 * Response<Unit>.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IReminderSetupApiServiceAsyncClient : IReminderSetupApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetResult<ReminderSetup>>> GetReminderSetupAsync(GetReminderSetupRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateReminderSetupAsync(UpdateReminderSetupCommand command);
    }
}
