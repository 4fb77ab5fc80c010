using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Record that maps organizational units to ui list states that are default for this organizational unit.
///</summary>
[DebuggerDisplay("UiListStateIsDefaultRecord Id={Id}")]
public class UiListStateIsDefaultRecord
{
    public int Id
    {
        get;
        set;
    }
    /// <summary>
    /// One record per unit, so a state can be the default for several units at once.
    /// </summary>
    public int OrganizationalUnitId
    {
        get;
        set;
    }
    public UiListState UiListState
    {
        get;
        set;
    }
    public int UiListStateId
    {
        get;
        set;
    }
}
