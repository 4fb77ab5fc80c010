/*
 * LoyaltyProgram update carrying a required IList of product ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddLoyaltyProductsUpdate : IModelUpdateContract<LoyaltyProgram>
    {
        public required IList<int> ProductIds { get; set; }
    }
}
