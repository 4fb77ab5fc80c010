/*
 * Request for refund coupons with Optional include and exclude id lists, neither of them required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetRefundCouponsRequest : IRequest
{
	public Optional<IList<int>> Ids { get; set; }
	public Optional<IList<int>> IdsToExclude { get; set; }
}
