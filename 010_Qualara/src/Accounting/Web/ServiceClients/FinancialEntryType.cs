/*
 * Declares a client contract for fetching a list of EntryType values with a
 * GetAllEntryTypesRequest, in a blocking form and an awaitable form. The async interface extends
 * the blocking one, so a class implementing it must supply both methods.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{    
    public interface IFinancialEntryTypeApiServiceClient
    {
        [MustUseReturnValue]
        Response<IList<EntryType>> GetAllEntryTypes(GetAllEntryTypesRequest request);
    }

    public interface IFinancialEntryTypeApiServiceAsyncClient : IFinancialEntryTypeApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IList<EntryType>>> GetAllEntryTypesAsync(GetAllEntryTypesRequest request);
    }
}
