/*
 * Maps between tenants and schema names: it builds a name from a descriptor and a tenant or
 * template id, and it parses a schema name back into a TenantIdDescriptor.
 */
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Data.Schema
{
	public interface ISchemaNamingService
	{
		string GetSchemaName(TenantDescriptor tenantDescriptor, int tenantOrTemplateId);

		TenantIdDescriptor GetTenantIdDescriptor(string currentSchemaName);
	}
}
