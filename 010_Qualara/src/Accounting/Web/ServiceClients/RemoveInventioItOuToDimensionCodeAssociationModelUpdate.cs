/*
 * Model update on InventioItIntegrationSettings that names, by a required id, the association to
 * remove.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveInventioItOuToDimensionCodeAssociationModelUpdate
    : IModelUpdateContract<InventioItIntegrationSettings>
{
    public required int AssociationId { get; set; }
}
