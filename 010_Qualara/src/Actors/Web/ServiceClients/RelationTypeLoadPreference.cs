/*
 * Flags, per relation type id, for loading the left and right actors and for using the left one.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class RelationTypeLoadPreference
{
	public bool LoadLeftActor { get; set; }

	public bool LoadRightActor { get; set; }

	public int RelationTypeId { get; set; }

	public bool UseLeftActor { get; set; }
}
