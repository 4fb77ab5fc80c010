/*
 * Update for BCMicrosoftCloudIntegrationSettings that links an organizational unit id to a
 * dimension value code. Both members are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddBCMicrosoftCloudOrganizationalUnitDimensionValueModelUpdate : IModelUpdateContract<BCMicrosoftCloudIntegrationSettings>, IModelUpdate {
    public required string DimensionValueCode { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
