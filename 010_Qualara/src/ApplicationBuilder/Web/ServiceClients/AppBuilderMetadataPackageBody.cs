/*
 * Bundles help tag metadata with setting level types, setting values and setting value types into
 * one body object. All four lists are empty on construction.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public class AppBuilderMetadataPackageBody
{
    #region Constructors

    public AppBuilderMetadataPackageBody()
    {
        // The lists start empty so a fresh instance can be enumerated without null checks. Any
        // setter can still replace a list later.
        HelpTags           = new List<HelpTagMetadataModel>();
        SettingLevelTypes  = new List<SettingLevelType>();
        SettingsValues     = new List<SettingValueEntity>();
        SettingValueTypes  = new List<SettingValueType>();
    }

    #endregion

    #region Public Properties

    public IList<HelpTagMetadataModel> HelpTags          { get; set; }
    public IList<SettingLevelType>     SettingLevelTypes { get; set; }
    public IList<SettingValueEntity>   SettingsValues    { get; set; }
    public IList<SettingValueType>     SettingValueTypes { get; set; }

    #endregion
}
