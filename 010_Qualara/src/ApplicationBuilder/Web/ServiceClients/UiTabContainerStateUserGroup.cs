using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Record that maps user groups to a ui tab container state.
///</summary>
[DebuggerDisplay("UiTabContainerStateUserGroup Id={Id}")]
public class UiTabContainerStateUserGroup
{
    public int Id
    {
        get;
        set;
    }
    public int UiTabContainerStateId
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
