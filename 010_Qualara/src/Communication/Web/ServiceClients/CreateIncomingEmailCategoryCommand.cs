/*
 * Command creating an incoming email category for an accounting metadata record, with required
 * display and system names and a required list of further model updates for the category.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateIncomingEmailCategoryCommand : ICommand
{
	public required int AccountingMetadataRecordId { get; set; }

	public required string DisplayName { get; set; }

	public required IList<IModelUpdateContract<IncomingEmailCategory>> ModelUpdates { get; set; }

	public required string SystemName { get; set; }
}
