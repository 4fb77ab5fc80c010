/*
 * An awaitable form of the inherited GetCurrentDbUser, taking the same request object and
 * returning the same Response-wrapped result.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Reports.Web.ServiceClients;

public interface IDbUserApiServiceAsyncClient : IDbUserApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<GetCurrentDbUserResult>> GetCurrentDbUserAsync(GetCurrentDbUserInfoRequest request);
}
