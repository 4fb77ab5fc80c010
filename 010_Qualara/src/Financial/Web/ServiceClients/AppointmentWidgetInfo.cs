/*
 * Widget settings holding a result code, a look-ahead limit in days and a slot interval in
 * minutes.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class AppointmentWidgetInfo
    {
        public int MaxLookAheadDays { get; set; }
        public AppointmentWidgetInfoResultCode ResultCode { get; set; }
        public int SlotIntervalMinutes { get; set; }
    }
}
