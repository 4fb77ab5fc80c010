/*
 * Email queue item with its processing result, report results, serialized email requisitions,
 * organizational unit and audit info, shown in the debugger by its Id.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay("EmailQueueItem Id={Id}")]
public class EmailQueueItem
{
	public ModificationInfo CreatedInfo { get; set; }

	public int Id { get; set; }

	public int OrganizationalUnitId { get; set; }

	/// <summary>
	/// This nullable id and RequeuedEmailQueueItemId link the item to other queue items, one to an
	/// original and one to a requeued copy.
	/// </summary>
	public int? OriginalEmailQueueItemId { get; set; }

	public EmailProcessingResult ProcessingResult { get; set; }

	public List<EmailReportResult> ReportResults { get; set; }

	public int? RequeuedEmailQueueItemId { get; set; }

	public string SerializedEmailRequisitions { get; set; }

	public ModificationInfo UpdatedInfo { get; set; }


	public EmailQueueItem()
	{
		// Starts empty, so report results can be added without a null check.
		ReportResults = new List<EmailReportResult>();
	}
}
