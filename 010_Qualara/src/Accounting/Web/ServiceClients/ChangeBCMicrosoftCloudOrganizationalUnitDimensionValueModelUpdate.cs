/*
 * Update for one organizational-unit dimension-value mapping inside integration settings, chosen
 * by the required DimensionValueId, with an optional new code.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ChangeBCMicrosoftCloudOrganizationalUnitDimensionValueModelUpdate : IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>
    {
        public Optional<string> DimensionValueCode { get; set; }
        public required int DimensionValueId { get; set; }
    }
}
