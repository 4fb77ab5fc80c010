/*
 * Request asking whether a merchant POS id pattern is unique, sent with a required merchant VAT
 * number and optional ids to exclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class IsMobilePayPosMerchantPosIdUniqueRequest : IIsStringUniqueRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }

    public required string MerchantVatNumber { get; set; }

    public required string Pattern { get; set; }
}
