using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
	public class UpdateLabelDraftCommand : ICommandWithResult<Unit>
	{
		public required int EntityId { get; set; }

		/// <summary>
		/// <para>labelCount of <see cref="Qualara.Inventory.Web.ServiceClients.LabelDraftEntry">LabelDraftEntry</see> will be adjusted, if price changed on <see cref="Qualara.Inventory.Web.ServiceClients.LabelDraft">LabelDraft</see>. </para>
		/// </summary>
		public List<IModelUpdateContract<LabelDraft>> ModelUpdates { get; set; }

		/// <summary>
		/// ModelUpdates starts empty; a price update in it can also change the entries' label
		/// counts as a side effect.
		/// </summary>
		public UpdateLabelDraftCommand()
		{
			ModelUpdates = new List<IModelUpdateContract<LabelDraft>>();
		}
	}
}
