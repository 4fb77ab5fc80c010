/*
 * Synchronous contract for CreateReportsDbUser, which sends a CreateReportsDbUserCommand and gets
 * back a Response typed with Unit rather than a result type.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    public interface IAppBuilderReportsSupportApiServiceClient
    {
        [MustUseReturnValue]
        Response<Unit> CreateReportsDbUser(CreateReportsDbUserCommand command);
    }
}
