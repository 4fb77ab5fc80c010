/*
 * Blocking standard VAT type contract with two reads: all standard VAT types as a List, and one
 * type per request wrapped in GetResult.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IStandardVatTypeApiServiceClient
    {
        [MustUseReturnValue]
        Response<List<StandardVatType>> GetAllStandardVatTypes(GetAllStandardVatTypesRequest request);

        [MustUseReturnValue]
        Response<GetResult<StandardVatType>> GetStandardVatType(GetStandardVatTypeRequest request);
    }
}
