/*
 * Command with no members whose result type is Unit, so it carries no data in either direction.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;



namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateSettingsForAllLogicalPrintersCommand : ICommandWithResult<Unit>
	{
	}
}
