/*
 * One page of appendix attachments in the IPageResult shape. The constructor leaves Entries as an
 * empty list rather than null, and OverallEntryCount is nullable, so a page may arrive without a
 * count.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingAppendixAttachmentPagedResult: IPageResult<AccountingAppendixAttachment> {
    public IList<AccountingAppendixAttachment> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public AccountingAppendixAttachmentPagedResult() {
        Entries = new List<AccountingAppendixAttachment>();
    }
}
