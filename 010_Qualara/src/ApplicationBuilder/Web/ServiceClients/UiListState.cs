using System.Diagnostics;

using Qualara.Core.Contract.Api.Audit;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// State of an ui-list. Persisted for a user or system wide and contains the information of a <see cref="DataGridState"/>.
///</summary>
[DebuggerDisplay("UiListState Id={Id}")]
public class UiListState
{
    /// <summary>
    /// Decides whether the state belongs to one user, to user groups or to an organizational unit,
    /// and with it which default commands are allowed.
    /// </summary>
    public UiStateAccessKind AccessKind
    {
        get;
        set;
    }
    ///<summary>
    /// Gets or sets the column states.
    ///</summary>
    public IList<UiColumnState> ColumnStates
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
    /// Gets the global unique identifier
    ///</summary>
    public int Id
    {
        get;
        set;
    }
    ///<summary>
    /// Gets or sets the flag that indicates whether the list-state is considered the default state for its list per user.
    ///</summary>
    public bool IsDefault
    {
        // This flag marks the default for a single user; defaults for organizational units are
        // kept in IsDefaultRecords instead.
        get;
        set;
    }
    public IList<UiListStateIsDefaultRecord> IsDefaultRecords
    {
        get;
        set;
    }
    public bool IsQuickAccessAvailable
    {
        get;
        set;
    }
    public bool IsShownAsShortcut
    {
        get;
        set;
    }
    public bool IsVisibleInMainMenu
    {
        get;
        set;
    }
    public string ListSystemName
    {
        get;
        set;
    }
    /// <summary>
    /// When set to true then by default figures, graphs, documents, emails... won't be loaded ('RequestFigures', 'RequestDocuments' ...).
    /// In that case the client should provide to make it possible for the user to manually reproduce the documents / emails ...
    /// </summary>
    public bool SkipLoadOnOpenList
    {
        get;
        set;
    }
    public ModificationInfo UpdatedInfo
    {
        get;
        set;
    }
    public IList<UiListStateUserGroup> UserGroups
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

    /// <summary>
    /// Initializes all three collections so a new state serializes with empty lists rather than
    /// nulls.
    /// </summary>
    public UiListState()
    {
        ColumnStates = new List<UiColumnState>();
        IsDefaultRecords = new List<UiListStateIsDefaultRecord>();
        UserGroups = new List<UiListStateUserGroup>();
    }
}
