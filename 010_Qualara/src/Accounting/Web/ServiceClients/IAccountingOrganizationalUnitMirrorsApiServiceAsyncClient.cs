/*
 * Adds an awaitable form of the organizational unit mirror synchronization to the synchronous
 * interface it extends. It takes the same command and returns the same Response<Unit> inside a
 * Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAccountingOrganizationalUnitMirrorsApiServiceAsyncClient : IAccountingOrganizationalUnitMirrorsApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<Unit>> SynchronizeAccountingOrganizationalUnitMirrorsAsync(SynchronizeAccountingOrganizationalUnitMirrorsCommand command);
}
