/*
 * Success is 1, followed by NotExists and AlreadyActive; 0 names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ActivateCultureResultCode
    {
        Success = 1,
        NotExists = 2,
        AlreadyActive = 3,
    }
}
