/*
 * Queued import request for a customer: required customer identity, target OuId, user and session
 * key, plus a BackgroundWorkerRequisitionState, an Error text and creation and update timestamps.
 */
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("ImportBillwerkCustomerRequisition Id={Id}")]
public class ImportBillwerkCustomerRequisition
{
	public int? ActorId { get; set; }

	public DateTimeOffset CreatedAt { get; set; }

	public required string CustomerIdentifier { get; set; }

	public required string Email { get; set; }

	public string Error { get; set; }

	public required string FirstName { get; set; }
	
	public int Id { get; set; }
	
	public required string LastName { get; set; }
	
	public required int OuId { get; set; }
	
	public required Guid SessionKey { get; set; }
	
	public BackgroundWorkerRequisitionState State {get; set;}
	
	/// <summary>
	/// Required flag; it must be chosen explicitly when the requisition is built.
	/// </summary>
	public required bool TakeOverImmediately { get; set; }
	
	public DateTimeOffset UpdatedAt { get; set; }
	
	public required int UserId { get; set; }
	public required string UserName { get; set; }
}
