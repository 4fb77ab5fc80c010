/*
 * Looks up financial accounts either by one number or by several, returning FinancialAccount from
 * the Accounting clients namespace inside a Response.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
	using Qualara.Accounting.Web.ServiceClients;
	using Qualara.Core.Contract.Api.Attributes;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public interface IInventoryFinancialAccountApiServiceClient
	{
		[MustUseReturnValue]
		Response<GetResult<FinancialAccount>> GetInventoryFinancialAccountByNumber(GetInventoryFinancialAccountByNumberRequest request);

		/// <summary>
		/// The bulk form returns int-keyed results rather than a bare list of accounts.
		/// </summary>
		[MustUseReturnValue]
		Response<System.Collections.Generic.IList<KeyedResult<int, FinancialAccount>>> GetInventoryFinancialAccountsByNumbers(GetInventoryFinancialAccountsByNumbersRequest request);
	}
}
