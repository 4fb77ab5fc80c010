/*
 * Model update on BCMicrosoftCloudIntegrationSettings that names, by a required id, the
 * organizational unit dimension value to remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveBCMicrosoftCloudOrganizationalUnitDimensionValueModelUpdate
    : IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>
{
    public required int DimensionValueId { get; set; }
}
