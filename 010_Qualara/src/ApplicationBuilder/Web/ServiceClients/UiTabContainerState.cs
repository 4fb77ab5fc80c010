using System.Diagnostics;

using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.UiListStates;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// State of an ui-tab container. Persisted for a user or system wide and contains the information how a tab container
/// gets displayed.
///</summary>
[DebuggerDisplay("UiTabContainerState Id={Id}")]
public class UiTabContainerState
{
    public UiStateAccessKind AccessKind
    {
        get;
        set;
    }
    public ModificationInfo CreatedInfo
    {
        get;
        set;
    }
    public string DisplayName
    {
        get;
        set;
    }
    ///<summary>
    /// Gets or sets the global unique identifier
    ///</summary>
    public int Id
    {
        get;
        set;
    }
    /// <summary>
    /// Gets or sets the flag that indicates whether the tab-container-state is considered the default state for its tab container per user.
    /// </summary>
    public bool IsDefault
    {
        get;
        set;
    }
    /// <summary>
    /// Holds the organizational unit defaults, kept apart from the per-user IsDefault flag.
    /// </summary>
    public IList<UTabContainerStateIsDefaultRecord> IsDefaultRecords
    {
        get;
        set;
    }
    public string TabContainerSystemName
    {
        get;
        set;
    }
    ///<summary>
    /// Gets the information of all tabs of this tab container state.
    ///</summary>
    public IList<UiTabState> TabStates
    {
        get;
        set;
    }
    public ModificationInfo UpdatedInfo
    {
        get;
        set;
    }
    public IList<UiTabContainerStateUserGroup> UserGroups
    {
        get;
        set;
    }
    /// <summary>
    /// Null when the state is not owned by one user.
    /// </summary>
    public Nullable<int> UserId
    {
        get;
        set;
    }

    public UiTabContainerState()
    {
        IsDefaultRecords = new List<UTabContainerStateIsDefaultRecord>();
        TabStates = new List<UiTabState>();
        UserGroups = new List<UiTabContainerStateUserGroup>();
    }
}
