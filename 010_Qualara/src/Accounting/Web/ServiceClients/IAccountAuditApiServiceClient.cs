/*
 * Synchronous account audit client with one paged audit log query; the async interface extends it,
 * and because it is partial, other declarations can add members.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountAuditApiServiceClient
    {
        [MustUseReturnValue]
        Response<GetAuditLogPageResult> GetAccountAuditLogsPage(
            GetAccountAuditLogsPageRequest request);
    }
}
