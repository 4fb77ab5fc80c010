/*
 * Lets a type expose one read-write RecurrenceSettingsEntity through a shared property.
 */
namespace Qualara.Scheduling.Web.ServiceClients
{
	public interface IHasRecurrenceSettings
	{
		RecurrenceSettingsEntity RecurrenceSettings { get; set; }
	}
}
