/*
 * Carries the outcome code returned when an account is marked as deleted.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class DeleteAccountResult
{
    public MarkAsDeletedResultCode ResultCode { get; set; }
}
