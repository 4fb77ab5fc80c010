/*
 * Declares the layout client contract as per-operation partial interfaces, each in a blocking form
 * and an Async form. These are then combined into the two aggregates that LayoutApiServiceClient
 * implements. The contract covers creating, fetching by system name, listing, checking system-name
 * uniqueness and updating. Unlike the relation contracts, it has no fetch by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients
{
	public partial interface ICreateLayout
	{
		Response<int> CreateLayout(CreateLayoutCommand command);
	}

	public partial interface IAsyncCreateLayout
	{
		Task<Response<int>> CreateLayoutAsync(CreateLayoutCommand command);
	}

	public partial interface IGetLayoutBySystemName
	{
		Response<GetResult<Layout>> GetLayoutBySystemName(GetLayoutBySystemNameRequest request);
	}

	public partial interface IAsyncGetLayoutBySystemName
	{
		Task<Response<GetResult<Layout>>> GetLayoutBySystemNameAsync(GetLayoutBySystemNameRequest request);
	}

	public partial interface IGetLayouts
	{
		/// <summary>
		/// Listing returns a mutable IList inside a plain Response, whereas the relation contracts
		/// use IReadOnlyList or ResponseList.
		/// </summary>
		Response<IList<Layout>> GetLayouts(GetLayoutsRequest request);
	}

	public partial interface IAsyncGetLayouts
	{
		Task<Response<IList<Layout>>> GetLayoutsAsync(GetLayoutsRequest request);
	}
	
	public partial interface IIsLayoutSystemNameUnique
	{
		Response<bool> IsLayoutSystemNameUnique(IsLayoutSystemNameUniqueRequest request);
	}

	public partial interface IAsyncIsLayoutSystemNameUnique
	{
		Task<Response<bool>> IsLayoutSystemNameUniqueAsync(IsLayoutSystemNameUniqueRequest request);
	}
	
	public partial interface IUpdateLayout
	{
		Response<Unit> UpdateLayout(UpdateLayoutCommand command);
	}

	public partial interface IAsyncUpdateLayout
	{
		Task<Response<Unit>> UpdateLayoutAsync(UpdateLayoutCommand command);
	}

	/// <summary>
	/// The five async layout operations. LayoutApiServiceClient passes this type to its WebClient
	/// base.
	/// </summary>
	public interface ILayoutApiServiceAsyncClient :
	                                                IAsyncCreateLayout,
	                                                IAsyncGetLayoutBySystemName,
	                                                IAsyncGetLayouts,
		                                            IAsyncIsLayoutSystemNameUnique,
		                                            IAsyncUpdateLayout
	{
	}

	/// <summary>
	/// Blocking aggregate with the same five operations.
	/// </summary>
	public interface ILayoutApiServiceClient :
	                                          ICreateLayout,
	                                          IGetLayoutBySystemName,
	                                          IGetLayouts,
		                                      IIsLayoutSystemNameUnique,
		                                      IUpdateLayout
	{
	}
}
