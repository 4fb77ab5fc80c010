/*
 * System names for appointment settings. Each value is its member name prefixed with Appointment;
 * for example, SlotIntervalMinutes becomes AppointmentSlotIntervalMinutes. The values are const,
 * so they are copied into calling assemblies at compile time, and a changed string takes effect
 * only after those assemblies are rebuilt.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class AppointmentSettingSystemNames
    {
        public const string BreakEnd = "AppointmentBreakEnd";
        public const string BreakStart = "AppointmentBreakStart";
        public const string Category = "AppointmentCategory";
        public const string DefaultEndTime = "AppointmentDefaultEndTime";
        public const string DefaultStartTime = "AppointmentDefaultStartTime";
        public const string EmailBody = "AppointmentEmailBody";
        public const string EmailSubject = "AppointmentEmailSubject";
        public const string IsAppointmentsFeatureEnabled = "AppointmentIsAppointmentsFeatureEnabled";
        public const string MaxLookAheadDays = "AppointmentMaxLookAheadDays";
        public const string ShopEmail = "AppointmentShopEmail";
        public const string SlotIntervalMinutes = "AppointmentSlotIntervalMinutes";
    }
}
