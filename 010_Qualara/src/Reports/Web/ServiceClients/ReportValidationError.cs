/*
 * One validation error of a report, holding only its message.
 */
namespace Qualara.Reports.Web.ServiceClients;

public class ReportValidationError
{
    public string Message { get; set; }
}
