/*
 * LoyaltyProgram update carrying a required list of debtor category ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddLoyaltyDebtorCategoriesUpdate : IModelUpdateContract<LoyaltyProgram>
    {
        public required List<int> DebtorCategoryIds { get; set; }
    }
}
