using System.Diagnostics;

using Qualara.Core.Contract.Api;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Column Sort State. The <see cref="UiColumnState"/> defines which column should be sorted.
///</summary>
[DebuggerDisplay("UiColumnSortState Id={Id}")]
public class UiColumnSortState
{
    public int Id
    {
        get;
        set;
    }
    public SortDirection SortDirection
    {
        get;
        set;
    }
    /// <summary>
    /// Gives the priority among several sorted columns, lowest first.
    /// </summary>
    public int SortOrder
    {
        get;
        set;
    }
    public UiColumnState UiColumnState
    {
        get;
        set;
    }
}
