/*
 * Lists the blocking discount operations that IDiscountApiServiceAsyncClient inherits and mirrors
 * with Task-returning versions. Queries take request objects and changes take command objects, and
 * every result comes back inside a Response marked MustUseReturnValue.
 */
using System.Collections.Generic;
using System.Net.Http;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Newtonsoft.Json;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial interface IDiscountApiServiceClient
    {
		[MustUseReturnValue]
        Response<GetResult<Discount>> GetDiscount(GetDiscountRequest request);
		[MustUseReturnValue]
        Response<IReadOnlyList<Discount>> GetDiscountsForLevel(GetDiscountsForLevelRequest request);
		[MustUseReturnValue]
        Response<DiscountPagedResult> GetDiscountsPage(GetDiscountsPageRequest request);
		/// <summary>
		/// The uniqueness check returns its answer as a bool inside the Response, so callers read
		/// the flag from the envelope instead of getting a raw bool.
		/// </summary>
		[MustUseReturnValue]
        Response<bool> IsDiscountSystemNameUnique(IsDiscountSystemNameUniqueRequest request);
		[MustUseReturnValue]
        Response<int> CreateDiscount(CreateDiscountCommand command);
		[MustUseReturnValue]
        Response<Unit> UpdateDiscount(UpdateDiscountCommand command);
		[MustUseReturnValue]
        Response<Unit> DeleteDiscount(DeleteDiscountCommand command);
		/// <summary>
		/// The relation, ordering, customer, supplier and child-level copy commands all return
		/// Response&lt;Unit&gt;. They carry no payload, so the envelope is the whole outcome.
		/// </summary>
		[MustUseReturnValue]
        Response<Unit> ChangeDiscountLevelRelation(ChangeDiscountLevelRelationCommand command);
		[MustUseReturnValue]
        Response<Unit> OrderDiscountsOnLevel(OrderDiscountsOnLevelCommand command);
		[MustUseReturnValue]
        Response<Unit> ChangeCustomerDiscounts(ChangeCustomerDiscountsCommand command);
		[MustUseReturnValue]
        Response<Unit> ChangeSupplierDiscounts(ChangeSupplierDiscountsCommand command);
		[MustUseReturnValue]
        Response<Unit> CopyDiscountsStateOnChildLevels(CopyDiscountsStateOnChildLevelsCommand command);
		[MustUseReturnValue]
        Response<List<Discount>> LookupDiscounts(LookupDiscountsRequest request);
    }
}
