namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// The settings of an agent profile as one model; the AgentProfile*SettingsUpdate model updates
/// apply to it.
/// </summary>
public interface ISettingChangeSet
{
}
