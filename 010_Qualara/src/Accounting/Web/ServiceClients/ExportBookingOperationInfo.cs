/*
 * Export status of a booking operation: an error message and an export time that may be null.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ExportBookingOperationInfo
{
    public string ErrorMessage { get; set; }
    public DateTimeOffset? ExportedAt { get; set; }
}
