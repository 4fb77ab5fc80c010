/*
 * Command that creates a debtor category and returns an int. Its members match the creditor
 * category command, with a required OrganizationalUnitId and required display name and system
 * name.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateDebtorCategoryCommand : ICommandWithResult<int>
    {
        public required string DisplayName { get; set; }
        public List<IModelUpdateContract<DebtorCategory>> ModelUpdates { get; set; }
        public required int OrganizationalUnitId { get; set; }
        public required string SystemName { get; set; }

        public CreateDebtorCategoryCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<DebtorCategory>>();
        }
    }
}
