/*
 * Command naming, by required id, the incoming email category to delete.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class DeleteIncomingEmailCategoryCommand : ICommand
{
	public required int IncomingEmailCategoryId { get; set; }
}
