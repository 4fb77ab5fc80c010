using System.Diagnostics;

using Qualara.Core.Contract.Api.UiListStates;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

[DebuggerDisplay("UiColumnState Id={Id}")]
public class UiColumnState
{
    /// <summary>
    /// Because columns can be mixed in one DataGrid we need to be able to identify which columns are provided by the
    /// Client and who is who. Each column should normally have a unique name. Adding columns provided by a chain action
    /// from the server are eg. "chainActionResult1", "chainActionResult2", ....
    /// </summary>
    public string ColumnSystemName
    {
        get;
        set;
    }
    public IList<UiColumnFilterItem> FilterItems
    {
        get;
        set;
    }
    public int Id
    {
        get;
        set;
    }
    /// <summary>
    /// This is remembered to have a visual feedback about its visibility status. In case a client wants to refresh
    /// all displayable columns, these won't be affected. Columns that have not yet been loaded should have
    /// IsVisible = false;
    /// </summary>
    public Nullable<bool> IsVisible
    {
        get;
        set;
    }
    public int ListStateId
    {
        get;
        set;
    }
    /// <summary>
    /// Order of columns defined by drag and drop the user.
    /// </summary>
    public Nullable<int> Order
    {
        get;
        set;
    }
    public UiColumnSortState SortState
    {
        get;
        set;
    }
    /// <summary>
    /// Column states are kept separately for each device kind, so the same column can be laid out
    /// differently per device.
    /// </summary>
    public UiDeviceKind UiDeviceKind
    {
        get;
        set;
    }
    ///<summary>
    /// If not set default column width gets used.
    ///</summary>
    public Nullable<int> UserDefinedWidthInPixels
    {
        get;
        set;
    }

    public UiColumnState()
    {
        // Initializes FilterItems so an unfiltered column carries an empty list.
        FilterItems = new List<UiColumnFilterItem>();
    }
}
