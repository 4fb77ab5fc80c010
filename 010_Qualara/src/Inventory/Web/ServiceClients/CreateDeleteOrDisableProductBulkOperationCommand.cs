/*
 * Result-less command selecting products by a required filter, with an Optional organizational
 * unit and an Optional expected product count.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateDeleteOrDisableProductBulkOperationCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public Qualara.Core.Contract.Api.Optional<int> ExpectedProductsCount { get; set; }

        public Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

        public required ProductFilterModel ProductFilter { get; set; }
    }
}
