/*
 * Command that adds costs to a product instance; its generic interface pins the result type to
 * AddCostsToProductInstanceResult, and all four members are required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients;

public class AddCostsToProductInstanceCommand : ICommandWithResult<AddCostsToProductInstanceResult>
{
    public required DateTimeOffset CostDate { get; set; }
    public required IList<CostSource> Costs { get; set; }
    public required string SourceIdentifier { get; set; }
    public required string SourceType { get; set; }
}
