/*
 * One booking run on a draft, with its time, user and number, plus a separate nullable export
 * record for each of the three external targets; the debugger shows only its Id.
 */
using System;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("BookingOperation Id={" + nameof(Id) + "}")]
    public class BookingOperation
    {

        public DateTimeOffset BookedAt { get; set; }

        public Draft Draft { get; set; }

        public ExportBookingOperationInfo? ExportToBCMicrosoftCloudInfo { get; set; }

        public ExportBookingOperationInfo? ExportToEconomicInfo { get; set; }

        public ExportBookingOperationInfo? ExportToInventioItInfo { get; set; }

        public int Id { get; set; }

        public int Number { get; set; }

        public BookingOperationUser User { get; set; }
    }
}
