/*
 * Success is 1, and the other members are NotExists, ApproveNotSupported and AlreadyApproved; 0
 * names none.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public enum ApproveApplicationNotesResultCode
    {
        Success = 1,
        NotExists = 2,
        ApproveNotSupported = 3,
        AlreadyApproved = 4,
    }
}
