/*
 * Command with a Unit result, so no value returns, that selects stores by a required merchant VAT
 * number string.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class SynchronizeMobilePayStoresCommand : ICommandWithResult<Unit>
    {
        public required string MerchantVatNumber { get; set; }
    }
}
