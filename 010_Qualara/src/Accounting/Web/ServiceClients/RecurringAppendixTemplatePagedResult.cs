/*
 * Holds one page of recurring appendix templates for IPageResult; Entries starts as an empty list
 * and OverallEntryCount stays null unless set.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class RecurringAppendixTemplatePagedResult : IPageResult<RecurringAppendixTemplate>
{
    public IList<RecurringAppendixTemplate> Entries { get; set; } = new List<RecurringAppendixTemplate>();
    public int? OverallEntryCount { get; set; }
}
