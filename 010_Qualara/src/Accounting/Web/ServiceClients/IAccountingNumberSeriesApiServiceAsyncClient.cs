/*
 * Adds Task-returning versions of the number series client operations. Because it extends the
 * synchronous interface, an implementation must provide both the blocking and the awaitable form
 * of each call. Each async method here takes the same request or command type as its synchronous
 * counterpart and returns that counterpart's Response wrapped in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAccountingNumberSeriesApiServiceAsyncClient : IAccountingNumberSeriesApiServiceClient
{
	[MustUseReturnValue]
	Task<Response<AccountingNumberSeriesResult>> CreateAccountingNumberSeriesAsync(CreateAccountingNumberSeriesCommand command);

	[MustUseReturnValue]
	Task<Response<DeleteResultCode>> DeleteAccountingNumberSeriesAsync(DeleteAccountingNumberSeriesCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<AccountingNumberSeries>>> GetAccountingNumberSeriesInstanceAsync(GetAccountingNumberSeriesInstanceRequest request);

	[MustUseReturnValue]
	Task<Response<IList<AccountingNumberSeries>>> GetAllAccountingNumberSeriesAsync(GetAllAccountingNumberSeriesRequest request);

	[MustUseReturnValue]
	Task<Response<bool>> IsAccountingNumberSeriesIdentifierUniqueAsync(IsAccountingNumberSeriesIdentifierUniqueRequest request);

	/// <summary>
	/// Lookup returns a concrete List rather than the IList used by GetAll, matching the
	/// synchronous signature.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<List<AccountingNumberSeries>>> LookupAccountingNumberSeriesAsync(LookupAccountingNumberSeriesRequest request);

	[MustUseReturnValue]
	Task<Response<AccountingNumberSeriesResult>> UpdateAccountingNumberSeriesAsync(UpdateAccountingNumberSeriesCommand command);
}
