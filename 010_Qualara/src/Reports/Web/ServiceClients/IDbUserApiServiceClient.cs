/*
 * Returns the current DB user result for a request, wrapped in a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Reports.Web.ServiceClients;

public interface IDbUserApiServiceClient
{
    [MustUseReturnValue]
    Response<GetCurrentDbUserResult> GetCurrentDbUser(GetCurrentDbUserInfoRequest request);
}
