/*
 * Export status of an attachment to Economic. The export time and the last attempt time are both
 * nullable, and the status also has an error message and a legacy flag.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingExportAttachmentToEconomicInfo {
    public string ErrorMessage { get; set; }
    public DateTimeOffset? ExportedAt { get; set; }
    public bool IsLegacy { get; set; }
    public DateTimeOffset? LastExportAttemptPerformedAt { get; set; }
}
