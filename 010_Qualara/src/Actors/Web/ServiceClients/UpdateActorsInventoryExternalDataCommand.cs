/*
 * Command carrying two Optional-wrapped lists of stock entry date update sources, one per actor
 * and one overall, with no result beyond ICommand.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.System.Tenant;
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Actors.Web.ServiceClients
{
    public class UpdateActorsInventoryExternalDataCommand : ICommand
    {
        /// <summary>
        /// Neither property has an initializer, so both keep their default value until a sender
        /// sets them.
        /// </summary>
        public Optional<IList<ActorInventoryLatestStockEntryDateUpdateSource>> LatestStockEntryDateSources { get; set; }
        public Optional<IList<ActorInventoryOverallLatestStockEntryDateUpdateSource>> OverallLatestStockEntryDateSources { get; set; }
    }
}
