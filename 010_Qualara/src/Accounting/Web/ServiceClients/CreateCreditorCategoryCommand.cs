/*
 * Command that creates a creditor category and returns an int. Unlike the card issuer commands,
 * OrganizationalUnitId is required here rather than Optional, and the display name and system name
 * are also required.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateCreditorCategoryCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }
        public List<IModelUpdateContract<CreditorCategory>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public required string SystemName { get; set; }

        public CreateCreditorCategoryCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<CreditorCategory>>();
        }
    }
}
