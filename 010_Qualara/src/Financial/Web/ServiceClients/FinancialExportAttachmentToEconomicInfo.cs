/*
 * State of exporting an attachment: appendix number, error message, export and last attempt times,
 * and organizational unit, with nullable numbers and times.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class FinancialExportAttachmentToEconomicInfo
{
    public int? AccountingAppendixNumber { get; set; }
    public string ErrorMessage { get; set; }
    public DateTimeOffset? ExportedAt { get; set; }
    public DateTimeOffset? LastExportAttemptPerformedAt { get; set; }
    public int? OrganizationalUnitId { get; set; }
}
