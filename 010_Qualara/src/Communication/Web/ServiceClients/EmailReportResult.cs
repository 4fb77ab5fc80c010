/*
 * Report result tied to an email queue item, with file name and attachment path, state, failure
 * flag, error text and the time its status is next checked.
 */
using System;
using System.Diagnostics;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay("EmailReportResult Id={Id}")]
public class EmailReportResult
{
	public string AttachmentFilePath { get; set; }

	public EmailQueueItem EmailQueueItem { get; set; }

	public string Error { get; set; }

	public string FileName { get; set; }

	public int Id { get; set; }

	public bool IsFailed { get; set; }

	public DateTimeOffset NextStatusCheckAt { get; set; }

	public int QueuedItemId { get; set; }

	public EmailReportState State { get; set; }
}
