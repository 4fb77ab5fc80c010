/*
 * Update for Business Central cloud integration settings; the string fields have nullable inner
 * types so null can be sent, and BCMicrosoftCloudConstants holds length limits and patterns
 * describing the prefix, company and tenant values.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeBCMicrosoftCloudIntegrationSettingsModelUpdate : IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>
    {
        public Optional<string?> AppendixNumberPrefix { get; set; }
        public Optional<string?> CompanyId { get; set; }
        public Optional<string?> OrganizationalUnitDimensionCode { get; set; }
        public Optional<string?> TenantId { get; set; }
        public Optional<bool> TransferOrganizationalUnitsAsDimensionValues { get; set; }
    }
}
