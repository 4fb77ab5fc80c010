using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiListStatePageResult
    : IPageResult<UiListState>
{
    ///<summary>
    /// The entries of this page.
    ///</summary>
    public IList<UiListState> Entries
    {
        get;
        set;
    }
    ///<summary>
    /// Number of all entries that match the last <see cref="IGetPageRangeRequest"/>.
    ///</summary>
    public Nullable<int> OverallEntryCount
    {
        // Null when the count was not requested, which is not the same as zero entries.
        get;
        set;
    }

    public UiListStatePageResult()
    {
        Entries = new List<UiListState>();
    }
}
