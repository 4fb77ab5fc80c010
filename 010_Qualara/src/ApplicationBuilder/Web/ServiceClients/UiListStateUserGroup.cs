using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Record that maps user groups to an ui list state.
///</summary>
[DebuggerDisplay("UiListStateUserGroup Id={Id}")]
public class UiListStateUserGroup
{
    public int Id
    {
        get;
        set;
    }
    public int UiListStateId
    {
        get;
        set;
    }
    public int UserGroupId
    {
        get;
        set;
    }
}
