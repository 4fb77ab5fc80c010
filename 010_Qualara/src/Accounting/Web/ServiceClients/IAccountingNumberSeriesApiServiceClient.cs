/*
 * Declares the blocking client contract for accounting number series, covering creation, update,
 * deletion, retrieval and an identifier uniqueness check. Each call takes one request or command
 * object and returns a Response-wrapped result.
 */
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAccountingNumberSeriesApiServiceClient
{
	[MustUseReturnValue]
	Response<AccountingNumberSeriesResult> CreateAccountingNumberSeries(CreateAccountingNumberSeriesCommand command);

	/// <summary>
	/// Delete reports its outcome as a DeleteResultCode, whereas create and update both return an
	/// AccountingNumberSeriesResult.
	/// </summary>
	[MustUseReturnValue]
	Response<DeleteResultCode> DeleteAccountingNumberSeries(DeleteAccountingNumberSeriesCommand command);

	[MustUseReturnValue]
	Response<GetResult<AccountingNumberSeries>> GetAccountingNumberSeriesInstance(GetAccountingNumberSeriesInstanceRequest request);

	[MustUseReturnValue]
	Response<IList<AccountingNumberSeries>> GetAllAccountingNumberSeries(GetAllAccountingNumberSeriesRequest request);

	[MustUseReturnValue]
	Response<bool> IsAccountingNumberSeriesIdentifierUnique(IsAccountingNumberSeriesIdentifierUniqueRequest request);

	[MustUseReturnValue]
	Response<List<AccountingNumberSeries>> LookupAccountingNumberSeries(LookupAccountingNumberSeriesRequest request);

	[MustUseReturnValue]
	Response<AccountingNumberSeriesResult> UpdateAccountingNumberSeries(UpdateAccountingNumberSeriesCommand command);
}
