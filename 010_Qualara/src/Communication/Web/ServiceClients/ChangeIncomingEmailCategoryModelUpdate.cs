/*
 * Model update for an incoming email category that carries only an Optional display name.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class ChangeIncomingEmailCategoryModelUpdate : IModelUpdateContract<IncomingEmailCategory>
{
	public Optional<string> DisplayName { get; set; }
}
