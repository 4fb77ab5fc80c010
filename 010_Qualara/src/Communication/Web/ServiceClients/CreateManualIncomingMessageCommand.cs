/*
 * Command creating an incoming email message by hand, with required date, description, subject and
 * a list of message model updates, such as attachment creations or changes.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class CreateManualIncomingMessageCommand : ICommand
{
	public required DateTimeOffset Date { get; set; }

	public required string Description { get; set; }

	public required List<IModelUpdateContract<IncomingEmailMessage>> ModelUpdates { get; set; }

	public required string Subject { get; set; }
}
