namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Result whose only member is the appointment submission ResultCode.
/// </summary>
public class SubmitAppointmentResult
{
    public SubmitAppointmentResultCode ResultCode { get; set; }
}
