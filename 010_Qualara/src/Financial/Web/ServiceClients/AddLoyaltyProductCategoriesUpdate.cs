/*
 * LoyaltyProgram update carrying a required IList of product category ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddLoyaltyProductCategoriesUpdate : IModelUpdateContract<LoyaltyProgram>
    {
        public required IList<int> ProductCategoryIds { get; set; }
    }
}
