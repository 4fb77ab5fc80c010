using Qualara.Core.Contract.Api.Push;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Push payload naming the accounting record and every user who currently has a started
	/// tracker.
	/// </summary>
	public class PendingTimeTrackersChangedMessagePayload : IPushMessagePayload
	{
		/// <summary>
		/// Referenced accounting record identifier.
		/// </summary>
		public required int AccountingMetadataRecordId { get; set; }

		/// <summary>
		/// Identifiers of persistent users who have started trackers.
		/// </summary>
		public required IReadOnlyList<int> UserIdsWithStartedTrackers { get; set; }
	}
}
