/*
 * Synchronous contract for registering an app: a RegisterAppCommand goes in and a Response of
 * AppRegistrationResult comes back.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IAppRegistrationApiServiceClient
    {
        [MustUseReturnValue]
        Response<AppRegistrationResult> RegisterApp(RegisterAppCommand command);
    }
}
