using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Represents a type of a <see cref="SettingLevel"/>.
///</summary>
[DebuggerDisplay("SettingLevelType Id={Id} SystemName={SystemName}")]
public class SettingLevelType
{
    ///<summary>
    /// Gets a list of available child types.
    ///</summary>
    public IList<SettingLevelType> AvailableChildTypes
    {
        // Lists the level types that may be created below a level of this type; the constructor
        // starts it empty, meaning no child types.
        get;
        set;
    }

    /// <summary>
    /// Gets a string displaying the name.
    /// </summary>
    public string DisplayName
    {
        get;
        set;
    }

    /// <summary>
    /// Gets the global identifier.
    /// </summary>
    public int Id
    {
        get;
        set;
    }
    /// <summary>
    /// Gets whether the user can create settings of this type manually. System types cannot be
    /// added by the user.
    /// </summary>
    /// <returns>True if the type is a custom type.</returns>
    public bool IsManualCreationAllowed
    {
        // False for system types, which users cannot add by hand.
        get;
        set;
    }
    public SettingLevelKind LevelKind
    {
        get;
        set;
    }
    /// <summary>
    /// Gets a string containing the system name.
    /// </summary>
    public string SystemName
    {
        get;
        set;
    }

    public SettingLevelType()
    {
        // Initializes the list so a type with no child types has an empty list rather than null.
        AvailableChildTypes = new List<SettingLevelType>();
    }
}
