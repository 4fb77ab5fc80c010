/*
 * Paged request for MobilePay stores with an optional merchant VAT number filter. Count and Offset
 * are required, so they must be given in the initializer.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using ApiContract = Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class GetMobilePayStorePageRequest :
    IRequest,
    IPolymorphicModel,
    IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public ApiContract.Optional<string> MerchantVatNumber { get; set; }
    public required int Offset { get; set; }
}
