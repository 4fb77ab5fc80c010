using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateSaleCommand : ICommand
    {
        /// <summary>
        /// The agent profile used to possibly utilize non-standard authentication data (security code, cryptos) during payment
        /// Currently this is a legacy optimization, and may be removed in the future.
        /// </summary>
        public required int AgentProfileId { get; set; }

        /// <summary>
        /// The changes to apply to the sale identified by SaleId.
        /// </summary>
        public required SaleChangeSet ChangeSet { get; set; }

        public required int SaleId { get; set; }
    }
}
