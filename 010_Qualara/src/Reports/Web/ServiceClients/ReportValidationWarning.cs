/*
 * One validation warning of a report, holding only its message.
 */
namespace Qualara.Reports.Web.ServiceClients;

public class ReportValidationWarning
{
    public string Message { get; set; }
}
