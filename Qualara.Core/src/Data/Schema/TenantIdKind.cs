/*
 * Kinds of tenant id. By implicit numbering, Global is 0, Template is 1 and Tenant is 2.
 */
namespace Qualara.Core.Data.Schema
{
	public enum TenantIdKind
	{
		Global = 0,
		Template,
		Tenant
	}
}
