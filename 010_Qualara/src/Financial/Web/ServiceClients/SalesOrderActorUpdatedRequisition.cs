/*
 * Records one background-worker request about an actor, with its processing state, optional error
 * text, and creation and update times.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderActorUpdatedRequisition Id={Id}")]
public class SalesOrderActorUpdatedRequisition {
	/// <summary>
	/// Marked required, so the compiler rejects an object initializer that omits the actor id.
	/// </summary>
	public required int ActorId {
		get;
		set;
	}

	public DateTimeOffset CreatedAt {
		get;
		set;
	}

	public string? Error {
		get;
		set;
	}

	public int Id {
		get;
		set;
	}
	public BackgroundWorkerRequisitionState State {
		get;
		set;
	}
	public DateTimeOffset UpdatedAt {
		get;
		set;
	}
}
