/*
 * One page of currencies with an optional overall count; Entries starts empty rather than null.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class CurrencyPageResult : IPageResult<Currency>
{
    public IList<Currency> Entries { get; set; }

    public int? OverallEntryCount { get; set; }

    public CurrencyPageResult()
    {
        Entries = new List<Currency>();
    }
}
