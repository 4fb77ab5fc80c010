/*
 * Declares a single blocking operation that takes a
 * SynchronizeAccountingOrganizationalUnitMirrorsCommand and returns Response<Unit>.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAccountingOrganizationalUnitMirrorsApiServiceClient
{
	[MustUseReturnValue]
	Response<Unit> SynchronizeAccountingOrganizationalUnitMirrors(SynchronizeAccountingOrganizationalUnitMirrorsCommand command);
}
