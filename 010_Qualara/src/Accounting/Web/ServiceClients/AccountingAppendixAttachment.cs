/*
 * File attached to an accounting appendix, linked by AppendixId and to a media item by
 * MediaItemId. It carries the file name, MIME type, title, removability flag and audit info.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AccountingAppendixAttachment Id={Id}")]
public class AccountingAppendixAttachment {
    public int AppendixId { get; set; }
    public ModificationInfo CreatedInfo { get; set; }
    /// <summary>
    /// Outcome of exporting this attachment to Economic, in the shape of
    /// AccountingExportAttachmentToEconomicInfo.
    /// </summary>
    public AccountingExportAttachmentToEconomicInfo ExportToEconomicInfo { get; set; }
    public string FileName { get; set; }
    public int Id { get; set; }
    public bool IsNotRemovable { get; set; }
    public int MediaItemId { get; set; }
    public string MimeType { get; set; }
    public string Title { get; set; }
    public ModificationInfo UpdatedInfo { get; set; }
}
