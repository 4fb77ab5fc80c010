using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// State of one tab. Contains the information if this tab is visible and the order of this tab element in the current tab container state.
///</summary>
[DebuggerDisplay("UiTabState Id={Id}")]
public class UiTabState
{
    public int Id
    {
        get;
        set;
    }
    /// <summary>
    /// Gets or sets a boolean if this tab should be visible in a tab container.
    /// </summary>
    public bool IsVisible
    {
        get;
        set;
    }
    ///<summary>
    /// Gets or sets the order of this tab in a tab container.
    ///</summary>
    public int Order
    {
        // Tabs are shown in ascending Order within their container.
        get;
        set;
    }
    ///<summary>
    /// Gets or sets the UiTabContainerState this UiTabState belongs to
    ///</summary>
    public UiTabContainerState TabContainerState
    {
        get;
        set;
    }
    /// <summary>
    /// Foreign key of TabContainerState, so a tab can be matched to its container without loading
    /// it.
    /// </summary>
    public int TabContainerStateId
    {
        get;
        set;
    }
    public string TabSystemName
    {
        get;
        set;
    }
}
