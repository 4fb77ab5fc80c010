/*
 * Command that creates a report tag by system name, optionally under a parent tag, and returns a
 * CreateTagResult. Its model update list starts empty.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class CreateReportTagCommand : ICommandWithResult<CreateTagResult>
	{
		public List<IModelUpdateContract<Tag>> ModelUpdates { get; set; }
		public Optional<int> ParentTagId { get; set; }
		public required string SystemName { get; set; }

		public CreateReportTagCommand()
		{
			ModelUpdates = [];
		}
	}
}
