/*
 * Success is 1, and codes 2 to 5 name other outcomes; 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum DeactivateCultureResultCode
    {
        Success = 1,
        IsSystem = 2,
        NotExists = 3,
        AlreadyInactive = 4,
        CultureIsDefault = 5,
    }
}
