/*
 * Describes a recurrence rule as a polymorphic model with an id, a kind, a start time and a stop
 * kind.
 */
using Qualara.Core.Contract.Api;

using System;

namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface IRecurrenceSettings : IPolymorphicModel
	{
		int Id { get; set; }

		RecurrenceSettingsKind RecurrenceSettingsKind { get; set; }

		DateTimeOffset RecurrenceStart { get; set; }

		RecurrenceStopKind RecurrenceStopKind { get; set; }

		/// <summary>
		/// Nullable, as is StopRecurrenceOn, so either stop value may be absent.
		/// </summary>
		int? StopRecurrenceAfterNOccurrences { get; set; }

		DateTimeOffset? StopRecurrenceOn { get; set; }
	}
}
