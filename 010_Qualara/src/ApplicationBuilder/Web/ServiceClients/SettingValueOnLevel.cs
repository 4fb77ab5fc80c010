/*
 * Setting value on a level, naming the level both by LevelId and by an int internal id, as
 * SettingLevel does.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class SettingValueOnLevel
{
    public int Id
    {
        get;
        set;
    }
    public bool IsDefinedOnCurrentLevel
    {
        get;
        set;
    }

    public LevelId LevelId
    {
        get;
        set;
    }
    public int LevelInternalId
    {
        get;
        set;
    }
    public SettingValue SettingValue
    {
        get;
        set;
    }
}
