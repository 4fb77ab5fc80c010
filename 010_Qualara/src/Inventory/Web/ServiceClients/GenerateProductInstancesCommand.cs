/*
 * Command to generate instances for one product; product id and count are required, while
 * organizational unit and sales price are optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients;

public class GenerateProductInstancesCommand : ICommand
{
    public required int Count { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public required int ProductId { get; set; }
    public Optional<decimal> SalesPrice { get; set; }
}
