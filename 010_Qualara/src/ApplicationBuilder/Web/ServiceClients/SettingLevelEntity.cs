/*
 * Stored setting level with an Id and a separate ExternalId, a level type and a Parent of the same
 * type that links levels into a hierarchy.
 */
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;


[DebuggerDisplay("SettingLevelEntity Id={Id}")]
public class SettingLevelEntity
{
    public string DisplayName
    {
        get;
        set;
    }
    public int ExternalId
    {
        get;
        set;
    }
    public int Id
    {
        get;
        set;
    }
    public SettingLevelType LevelType
    {
        get;
        set;
    }
    public SettingLevelEntity Parent
    {
        get;
        set;
    }
}
