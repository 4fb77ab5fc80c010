/*
 * Extension methods that map a template or tenant name plus numeric id to a schema name. Each
 * wraps the name in the matching TenantDescriptor kind and delegates to
 * ISchemaNamingService.GetSchemaName, so both kinds share one naming rule.
 */
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Core.Data.Schema
{
    public static class TenantNamingContextExtensions
    {
        public static string GetTemplateSchemaName(this ISchemaNamingService schemaNamingService,
                                                   string templateName,
                                                   int templateId)
            => schemaNamingService.GetSchemaName(TenantDescriptor.Template(templateName), templateId);

        public static string GetTenantSchemaName(this ISchemaNamingService schemaNamingService,
                                                 string tenantDomainName,
                                                 int tenantId)
            => schemaNamingService.GetSchemaName(TenantDescriptor.Tenant(tenantDomainName), tenantId);
    }
}
