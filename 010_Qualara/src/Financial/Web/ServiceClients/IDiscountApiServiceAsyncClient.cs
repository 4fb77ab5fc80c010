/*
 * Declares the Task-based discount client on top of IDiscountApiServiceClient, so every
 * implementation supplies both calling styles. Each method mirrors a synchronous member with the
 * same argument type and the same Response payload, only wrapped in a Task. The calls cover
 * reading discounts singly, per level, by page and by lookup, plus creation, update and deletion.
 * They also change level relations and ordering, change customer and supplier discounts, and copy
 * discount state onto child levels.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IDiscountApiServiceAsyncClient : IDiscountApiServiceClient
    {
		[MustUseReturnValue]
        Task<Response<GetResult<Discount>>> GetDiscountAsync(GetDiscountRequest request);
		[MustUseReturnValue]
        Task<Response<System.Collections.Generic.IReadOnlyList<Discount>>> GetDiscountsForLevelAsync(GetDiscountsForLevelRequest request);
		[MustUseReturnValue]
        Task<Response<DiscountPagedResult>> GetDiscountsPageAsync(GetDiscountsPageRequest request);
		[MustUseReturnValue]
        Task<Response<bool>> IsDiscountSystemNameUniqueAsync(IsDiscountSystemNameUniqueRequest request);
		/// <summary>
		/// Creation answers with a bare int inside the Response rather than a dedicated result
		/// type, unlike the create calls of the other clients here.
		/// </summary>
		[MustUseReturnValue]
        Task<Response<int>> CreateDiscountAsync(CreateDiscountCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> UpdateDiscountAsync(UpdateDiscountCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> DeleteDiscountAsync(DeleteDiscountCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> ChangeDiscountLevelRelationAsync(ChangeDiscountLevelRelationCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> OrderDiscountsOnLevelAsync(OrderDiscountsOnLevelCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> ChangeCustomerDiscountsAsync(ChangeCustomerDiscountsCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> ChangeSupplierDiscountsAsync(ChangeSupplierDiscountsCommand command);
		[MustUseReturnValue]
        Task<Response<Unit>> CopyDiscountsStateOnChildLevelsAsync(CopyDiscountsStateOnChildLevelsCommand command);
		/// <summary>
		/// The lookup hands back a concrete List, while the per-level query returns an
		/// IReadOnlyList. Only the lookup result is therefore typed as something the caller may
		/// modify.
		/// </summary>
		[MustUseReturnValue]
        Task<Response<List<Discount>>> LookupDiscountsAsync(LookupDiscountsRequest request);
	}
}
