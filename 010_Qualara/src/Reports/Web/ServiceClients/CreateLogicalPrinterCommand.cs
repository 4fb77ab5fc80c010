/*
 * Command that creates a logical printer by system and display name and yields an int result, with
 * further settings passed as model updates.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateLogicalPrinterCommand : ICommandWithResult<int>
	{
		public required string DisplayName { get; set; }
		public List<IModelUpdateContract<LogicalPrinter>> ModelUpdates { get; set; }
		public required string SystemName { get; set; }

		public CreateLogicalPrinterCommand()
		{
			// Starts as an empty list, so callers can add updates without a null check.
			ModelUpdates = [];
		}
	}
}
