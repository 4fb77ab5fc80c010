/*
 * Maps tenants to database schema names and back. A tenant whose domain name is dbo uses the dbo
 * schema. Other tenants get Tenant_<id>, and templates get Template_<id>. GetTenantIdDescriptor
 * parses such names into a TenantIdDescriptor with a kind and an id, treating dbo as global.
 */
using Qualara.Core.Contract.Api.System.Tenant;
using System;

namespace Qualara.Core.Data.Schema
{
    internal class SchemaNamingService : ISchemaNamingService
    {
        const string TenantSchemaPrefix = "Tenant";
        const string TemplateSchemaPrefix = "Template";

        public string GetSchemaName(TenantDescriptor tenantDescriptor, int tenantOrTemplateId)
        {
            var tenantIdDescriptor = tenantDescriptor.DomainName;
            var tenantKind = tenantDescriptor.TenantKind;

            // Only a Tenant-kind descriptor whose domain name is exactly dbo maps to dbo; a dbo
            // template still gets the Template prefix.
            if (tenantIdDescriptor == "dbo" && tenantKind == TenantKind.Tenant)
                return "dbo";

            // Every kind other than Template uses the Tenant prefix.
            var schemaPrefix = tenantKind == TenantKind.Template ? TemplateSchemaPrefix : TenantSchemaPrefix;

            // Example: a template with id 7 gives Template_7, and a tenant with id 12 gives
            // Tenant_12.
            return $"{schemaPrefix}_{tenantOrTemplateId}";
        }

        public TenantIdDescriptor GetTenantIdDescriptor(string currentSchemaName)
        {
            if (currentSchemaName.Equals("dbo"))
                return TenantIdDescriptor.Global();

            // The id is everything after the first underscore. Example: Template_7 yields Template
            // kind with id 7, while Tenant_x or a name without an underscore throws
            // ArgumentException.
            var index = currentSchemaName.IndexOf('_');
            if (index != -1)
            {
                var id = currentSchemaName.Substring(index + 1);
                if (!string.IsNullOrWhiteSpace(id) && int.TryParse(id, out int parsedId))
                {
                    // A parsable id whose name has neither prefix falls through to the exception.
                    if (currentSchemaName.StartsWith(TemplateSchemaPrefix))
                        return TenantIdDescriptor.Template(parsedId);

                    if (currentSchemaName.StartsWith(TenantSchemaPrefix))
                        return TenantIdDescriptor.Tenant(parsedId);
                }
            }
         
            throw new ArgumentException($"Current schema '{currentSchemaName}' has invalid format.", nameof(currentSchemaName));
        }
    }

    /// <summary>
    /// Created only through the factories, which fix Kind; Global leaves Id at 0.
    /// </summary>
    public class TenantIdDescriptor
    {
        TenantIdDescriptor() { }
        public int Id { get; set; }
        public TenantIdKind Kind { get; set; }

        public static TenantIdDescriptor Global()
        {
            return new TenantIdDescriptor
            {
                Kind = TenantIdKind.Global
            };
        }

        public static TenantIdDescriptor Template(int id)
        {
            return new TenantIdDescriptor
            {
                Id = id,
                Kind = TenantIdKind.Template
            };
        }

        public static TenantIdDescriptor Tenant(int id)
        {
            return new TenantIdDescriptor
            {
                Id = id,
                Kind = TenantIdKind.Tenant
            };
        }
    }
}
