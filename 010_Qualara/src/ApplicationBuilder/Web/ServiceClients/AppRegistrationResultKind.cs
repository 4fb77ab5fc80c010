/*
 * Success is 1 and OtherAppsAreAlreadyRegistered is 2; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum AppRegistrationResultKind
    {
        Success = 1,
        OtherAppsAreAlreadyRegistered = 2,
    }
}
