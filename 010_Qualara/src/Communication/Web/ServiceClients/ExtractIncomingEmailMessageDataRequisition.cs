/*
 * Background worker requisition for extracting data from one incoming email message, with its
 * worker state, error text, and creation and update timestamps, shown in the debugger by Id.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay("ExtractIncomingEmailMessageDataRequisition Id={Id}")]
public class ExtractIncomingEmailMessageDataRequisition
{
	public DateTimeOffset CreatedAt { get; set; }

	public string Error { get; set; }

	public int Id { get; set; }

	public int IncomingEmailMessageId { get; set; }

	public BackgroundWorkerRequisitionState State { get; set; }

	public DateTimeOffset UpdatedAt { get; set; }
}
