/*
 * Declares a single blocking query that turns a GetFinancialAccountSafTInfosRequest into a
 * Response carrying a List of FinancialAccountSafTInfo.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAccountingSafTApiServiceClient
{
	[MustUseReturnValue]
	Response<List<FinancialAccountSafTInfo>> GetFinancialAccountSafTInfos(GetFinancialAccountSafTInfosRequest request);
}
