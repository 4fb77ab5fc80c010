/*
 * Role names whose values equal their member names through nameof.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosRoleSystemNames
	{
		public const string CustomerOrganization = nameof(CustomerOrganization);
		public const string CustomerPerson = nameof(CustomerPerson);
	}
}
