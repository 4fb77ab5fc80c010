/*
 * One page of appendices in the IPageResult shape. Entries starts empty, and the overall count is
 * nullable.
 */
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixPageResult: IPageResult<Appendix> {
    public IList<Appendix> Entries { get; set; }
    public int? OverallEntryCount { get; set; }

    public AppendixPageResult() {
        Entries = new List<Appendix>();
    }
}
