/*
 * One page of account groups in the IPageResult shape. Entries starts empty, not null, and
 * OverallEntryCount is nullable.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class AccountGroupPagedResult: IPageResult<AccountGroup> {
    public IList<AccountGroup> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public AccountGroupPagedResult() {
        Entries = new List<AccountGroup>();
    }
}
