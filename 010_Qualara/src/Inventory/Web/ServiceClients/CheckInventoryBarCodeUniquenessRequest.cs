/*
 * Uniqueness request with a required Pattern string and two exclusion lists, one of integer ids
 * and one of ProductBarCodeKind values. Both exclusion lists are wrapped in Optional, so a caller
 * may omit either one.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class CheckInventoryBarCodeUniquenessRequest : Qualara.Core.Contract.Api.Requests.IIsStringUniqueRequest, Qualara.Core.Contract.Api.Requests.IHaveIdsToExcludeRequest, Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<ProductBarCodeKind>> BarcodeKindsToExclude { get; set; }
    public Qualara.Core.Contract.Api.Optional<System.Collections.Generic.List<int>> IdsToExclude { get; set; }
    public required string Pattern { get; set; }
}
