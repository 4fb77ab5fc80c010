/*
 * Success is 1 and AlreadyRead is 2; 0 is unnamed.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ChangeReleaseNotesReadStatusResultCode
    {
        Success = 1,
        AlreadyRead = 2,
    }
}
