/*
 * Command that deletes one logical printer by its required id and returns a DeleteResultCode
 * outcome.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Reports.Web.ServiceClients
{
	public class DeleteLogicalPrinterCommand : ICommandWithResult<DeleteResultCode>
	{
		public required int LogicalPrinterId { get; set; }
	}
}
