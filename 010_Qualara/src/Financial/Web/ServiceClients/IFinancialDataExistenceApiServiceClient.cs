/*
 * Declares one blocking call that takes a CheckFinancialRelatedDataExistenceRequest and returns a
 * List of FinancialDataExistenceResult inside a Response.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialDataExistenceApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<List<FinancialDataExistenceResult>> CheckFinancialRelatedDataExistence(
        CheckFinancialRelatedDataExistenceRequest request);
}
