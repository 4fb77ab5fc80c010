/*
 * The command has no properties. Its result reports QueuedGiftCardsCount, which the result's
 * initializer must set.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class ExportShopifyGiftCardsCommand : ICommandWithResult<ExportShopifyGiftCardsResult>
    {
    }

    public class ExportShopifyGiftCardsResult
    {
        public required int QueuedGiftCardsCount { get; set; }
    }
}
