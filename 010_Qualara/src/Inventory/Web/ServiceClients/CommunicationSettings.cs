/*
 * Settings holding email, SMS and report texts as nullable strings, plus a plain ReportId and a
 * nullable ReportTagId.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CommunicationSettings
{
    public string? EmailBody { get; set; }
    public string? EmailSubject { get; set; }
    public int ReportId { get; set; }
    public int? ReportTagId { get; set; }
    public string? SmsText { get; set; }
    public string? TextForReport { get; set; }
}
