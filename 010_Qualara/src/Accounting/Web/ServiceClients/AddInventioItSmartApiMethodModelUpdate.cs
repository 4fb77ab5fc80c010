/*
 * Update for InventioItIntegrationSettings that adds a smart API method given by its kind,
 * reference name and token. All three members are required.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients;
public class AddInventioItSmartApiMethodModelUpdate : IModelUpdateContract<InventioItIntegrationSettings>, IModelUpdate {
    public required InventioItSmartApiMethodKind Kind { get; set; }
    public required string ReferenceName { get; set; }
    public required string Token { get; set; }
}
