/*
 * Adds a Task-returning audit log page query to the account audit client; because the interface is
 * partial, other declarations of it can add more members.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public partial interface IAccountAuditApiServiceAsyncClient : IAccountAuditApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<GetAuditLogPageResult>> GetAccountAuditLogsPageAsync(GetAccountAuditLogsPageRequest request);
    }
}
