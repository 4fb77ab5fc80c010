/*
 * Names a related actor, with the role id and type id of its relation.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class Relation
{
	public int RelatedActorId { get; set; }

	public int RelationRoleId { get; set; }

	public int RelationTypeId { get; set; }
}
