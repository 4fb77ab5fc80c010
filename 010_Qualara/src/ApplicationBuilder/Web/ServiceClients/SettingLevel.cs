namespace Qualara.ApplicationBuilder.Web.ServiceClients;

///<summary>
/// Represents a setting level.
///</summary>
public class SettingLevel
{
    /// <summary>
    /// Gets a string displaying the name. Level tree traversal is needed to get a full
    /// displayable name.
    /// </summary>
    public string DisplayName
    {
        // Holds only this level's own name, so the full name is built by walking Parent up to the
        // root.
        get;
        set;
    }

    /// <summary>
    /// Gets the global identifier.
    /// </summary>
    public LevelId Id
    {
        get;
        set;
    }
    /// <summary>
    /// Gets the internal id.
    /// </summary>
    public int InternalId
    {
        get;
        set;
    }
    public SettingLevelType LevelType
    {
        get;
        set;
    }
    /// <summary>
    /// Null at the root of the level tree.
    /// </summary>
    public SettingLevel Parent
    {
        get;
        set;
    }
}
