/*
 * Result-less command naming source and destination organizational units for copying all
 * categories' overridable properties; both ids are required.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public class CopyAllProductCategoriesOverridablePropertiesCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required int DestinationOrganizationalUnitId { get; set; }
        public required int SourceOrganizationalUnitId { get; set; }
    }
}
