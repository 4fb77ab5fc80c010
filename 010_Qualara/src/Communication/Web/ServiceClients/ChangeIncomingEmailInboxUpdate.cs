/*
 * Model update for an incoming email inbox connection in which host, port, user name, password,
 * SSL use and accounting draft id are each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class ChangeIncomingEmailInboxUpdate : IModelUpdateContract<IncomingEmailInbox>
{
	public Optional<int?> AccountingDraftId { get; set; }

	public Optional<string> Host { get; set; }

	public Optional<string> Password { get; set; }

	public Optional<int> Port { get; set; }

	public Optional<string> UserName { get; set; }

	public Optional<bool> UseSsl { get; set; }
}
