/*
 * Result of copying an incoming email message: the copy's id and subject, plus attachments that
 * failed to copy.
 */
using System.Collections.Generic;

namespace Qualara.Communication.Web.ServiceClients;

public class CopyIncomingEmailMessageResult
{
	public int CopyMessageId { get; set; }

	public string CopySubject { get; set; }

	public IList<IncomingEmailMessageAttachment> FailedToCopyAttachments { get; set; }


	public CopyIncomingEmailMessageResult()
	{
		// Empty by default, so a copy with no failures reads as an empty list rather than null.
		FailedToCopyAttachments = new List<IncomingEmailMessageAttachment>();
	}
}
