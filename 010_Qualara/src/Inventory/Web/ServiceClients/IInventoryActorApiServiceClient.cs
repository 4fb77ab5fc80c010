/*
 * Synchronous reads of actors through inventory-specific request types: a full list, a page, and
 * descriptive texts.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryActorApiServiceClient
{
    [MustUseReturnValue] Response<IList<Actor>> GetActors(GetInventoryActorsRequest request);
    [MustUseReturnValue] Response<GetActorsPageResult> GetActorsPage(GetInventoryActorsPageRequest request);
    /// <summary>
    /// Texts come back as KeyedResult items, each pairing an int key with an EntityDescriptor.
    /// </summary>
    [MustUseReturnValue] Response<IList<KeyedResult<int, EntityDescriptor>>> GetActorTexts(GetInventoryActorTextsRequest request);
}
