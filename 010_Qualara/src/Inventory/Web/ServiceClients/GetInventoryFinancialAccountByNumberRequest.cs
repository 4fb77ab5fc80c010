/*
 * Looks up an inventory financial account by the required Number, with InShadow and
 * OrganizationalUnitId left Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
namespace Qualara.Inventory.Web.ServiceClients
{
    public class GetInventoryFinancialAccountByNumberRequest : IRequest
    {
        public Optional<bool> InShadow { get; set; }

        public required int Number { get; set; }

        public Optional<int> OrganizationalUnitId { get; set; }
    }
}
