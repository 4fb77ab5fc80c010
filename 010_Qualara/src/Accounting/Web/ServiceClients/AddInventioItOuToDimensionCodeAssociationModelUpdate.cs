/*
 * Update for InventioItIntegrationSettings that associates an organizational unit id with a
 * dimension code. Both members are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddInventioItOuToDimensionCodeAssociationModelUpdate : IModelUpdateContract<InventioItIntegrationSettings>, IModelUpdate {
    public required string DimensionCode { get; set; }
    public required int OrganizationalUnitId { get; set; }
}
