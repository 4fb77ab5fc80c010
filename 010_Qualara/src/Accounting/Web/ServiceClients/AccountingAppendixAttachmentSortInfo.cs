/*
 * Sort request for appendix attachments. The sort property and the direction are both required
 * members and must be set in the initializer.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingAppendixAttachmentSortInfo {
    public required AccountingAppendixAttachmentSortProperty Property { get; set; }
    public required SortDirection SortDirection { get; set; }
}
