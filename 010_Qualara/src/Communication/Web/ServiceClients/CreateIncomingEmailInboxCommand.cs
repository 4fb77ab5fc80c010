/*
 * Command creating an incoming email inbox for an organizational unit; host, port, user name,
 * password and SSL flag are required, along with a list of further inbox model updates.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateIncomingEmailInboxCommand : ICommand
{
	public required string Host { get; set; }

	public required IList<IModelUpdateContract<IncomingEmailInbox>> ModelUpdates { get; set; }

	public required int OrganizationalUnitId { get; set; }

	public required string Password { get; set; }

	public required int Port { get; set; }

	public required string UserName { get; set; }

	public required bool UseSsl { get; set; }
}
