/*
 * Bundles actor metadata: layout roles, role grid layouts and role-to-related-role descriptors,
 * with each list starting empty.
 */
namespace Qualara.Actors.Web.ServiceClients;

public class ActorMetadataPackageBody
{
  public IList<LayoutRole> LayoutRoles { get; set; } = new List<LayoutRole>();
  public IList<RoleGridLayout> RoleGridLayouts { get; set; } = new List<RoleGridLayout>();
  public IList<RoleRelationsDescriptor> RolesToRelatedRoles { get; set; } = new List<RoleRelationsDescriptor>();
}
