/*
 * Model update for an incoming email message in which the date, subject, HTML body and text body
 * are each Optional and none is required.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class ChangeIncomingMessageModelUpdate : IModelUpdateContract<IncomingEmailMessage>
{
	public Optional<DateTimeOffset> Date { get; set; }

	public Optional<string> HtmlBody { get; set; }

	public Optional<string> Subject { get; set; }

	public Optional<string> TextBody { get; set; }
}
