/*
 * Flat list form of a booking operation, with the draft and the user given as EntityDescriptor
 * instead of full objects, plus totals: a count, a nullable amount and the lowest and highest
 * appendix numbers. Each external target has a nullable exported-at time paired with a nullable
 * error message.
 */
using System;
using Qualara.Core.Contract.Api;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("BookingOperationWithTotals Id={" + nameof(Id) + "}")]
    public class BookingOperationWithTotals
    {
        public decimal? Amount { get; set; }

        public int? AppendixNoMax { get; set; }

        public int? AppendixNoMin { get; set; }

        public DateTimeOffset BookedAt { get; set; }

        public int Count { get; set; }

        public EntityDescriptor Draft { get; set; }

        public DateTimeOffset? ExportedToBCMicrosoftCloudAt { get; set; }

        public DateTimeOffset? ExportedToEconomicAt { get; set; }

        public DateTimeOffset? ExportedToInventioItAt { get; set; }

        public string? ExportToBCMicrosoftCloudErrorMessage { get; set; }

        public string? ExportToEconomicErrorMessage { get; set; }

        public string? ExportToInventioItErrorMessage { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Id of the accounting metadata record the operation is tied to, which the full
        /// BookingOperation shape does not carry.
        /// </summary>
        public int MetadataRecordId { get; set; }

        public int Number { get; set; }

        public EntityDescriptor User { get; set; }
    }
}
