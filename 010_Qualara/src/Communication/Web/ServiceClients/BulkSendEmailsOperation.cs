/*
 * Holds one bulk email-sending operation: its items, state, expected and attempted counts, and
 * creation and update audit info, shown in the debugger by its Id.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Communication.Web.ServiceClients;

[DebuggerDisplay("BulkSendEmailsOperation Id={Id}")]
public class BulkSendEmailsOperation
{
	public ModificationInfo CreatedInfo { get; set; }

	public int ExpectedOperationsCount { get; set; }

	public int Id { get; set; }

	public List<BulkSendEmailOperationItem> Items { get; set; }

	public int SendEmailAttemptsCount { get; set; }

	public BulkSendEmailsOperationState State { get; set; }

	public ModificationInfo UpdatedInfo { get; set; }


	public BulkSendEmailsOperation()
	{
		// Starts with an empty list, so items can be added without a null check.
		Items = [];
	}
}
