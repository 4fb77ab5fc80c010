using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class UiTabContainerStatePageResult
    : IPageResult<UiTabContainerState>
{
    ///<summary>
    /// The entries of this page.
    ///</summary>
    public IList<UiTabContainerState> Entries
    {
        get;
        set;
    }
    ///<summary>
    /// Number of all entries that match the last <see cref="IGetPageRangeRequest"/>.
    ///</summary>
    public Nullable<int> OverallEntryCount
    {
        get;
        set;
    }

    public UiTabContainerStatePageResult()
    {
        Entries = new List<UiTabContainerState>();
    }
}
