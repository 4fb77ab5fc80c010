using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Contains filter information for one column.
///</summary>
[DebuggerDisplay("UiColumnFilterItem Id={Id}")]
public class UiColumnFilterItem
{
    public Nullable<bool> BooleanValue
    {
        get;
        set;
    }
    /// <summary>
    /// The column, that determines with what column the filter is associated.
    /// </summary>
    public UiColumnState ColumnState
    {
        get;
        set;
    }
    /// <summary>
    /// Foreign key of ColumnState, so a filter can be matched without loading the column.
    /// </summary>
    public int ColumnStateId
    {
        get;
        set;
    }
    public Nullable<DateTimeOffset> DateValue
    {
        get;
        set;
    }
    public Nullable<decimal> DecimalValue
    {
        get;
        set;
    }
    /// <summary>
    /// Paired with EntityIdValue: the id is what the filter matches on, and the name is only there
    /// for display.
    /// </summary>
    public string EntityDisplayNameValue
    {
        get;
        set;
    }
    public Nullable<int> EntityIdValue
    {
        get;
        set;
    }
    public int Id
    {
        get;
        set;
    }
    public Nullable<int> IntValue
    {
        get;
        set;
    }
    public string StringValue
    {
        get;
        set;
    }
    /// <summary>
    /// Optional tag. Clients use this to store additional, small pieces of information. Eg. special filter topics.
    /// </summary>
    public string Tag
    {
        get;
        set;
    }
}
