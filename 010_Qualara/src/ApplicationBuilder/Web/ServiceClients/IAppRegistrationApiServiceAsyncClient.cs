/*
 * Asynchronous app-registration client that inherits RegisterApp, so implementers provide both
 * forms. RegisterAppAsync returns the same Response of AppRegistrationResult inside a Task.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IAppRegistrationApiServiceAsyncClient : IAppRegistrationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<AppRegistrationResult>> RegisterAppAsync(RegisterAppCommand command);
    }
}
