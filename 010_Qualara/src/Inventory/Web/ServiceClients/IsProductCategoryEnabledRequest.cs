/*
 * Asks whether the category with the required Id is enabled.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class IsProductCategoryEnabledRequest : IRequest
    {
        public required int Id { get; set; }
    }
}
