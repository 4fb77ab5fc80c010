/*
 * Blocking reminder setup contract with one read returning GetResult<ReminderSetup> and one update
 * command returning Response<Unit>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IReminderSetupApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetResult<ReminderSetup>> GetReminderSetup(GetReminderSetupRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateReminderSetup(UpdateReminderSetupCommand command);
    }
}
