/*
 * Task-returning twins of the Economic integration calls: creating, reading and updating
 * integration settings, and fetching account, actor-create, department, journal and VAT account
 * information. The interface inherits the synchronous one, so an implementation provides both
 * forms with matching request and result types.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IEconomicIntegrationApiServiceAsyncClient : IEconomicIntegrationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateEconomicIntegrationSettingsAsync(CreateEconomicIntegrationSettingsCommand command);
        /// <summary>
        /// The five info lookups nest their data in EconomicApiResult inside the Response, so
        /// callers unwrap two layers before reaching the list or object.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<EconomicApiResult<List<EconomicAccountInfo>>>> GetEconomicAccountInfosAsync(GetEconomicAccountInfosRequest request);
        [MustUseReturnValue]
        Task<Response<EconomicApiResult<EconomicActorsCreateInfo>>> GetEconomicActorsCreateInfoAsync(GetEconomicActorsCreateInfoRequest request);
        [MustUseReturnValue]
        Task<Response<EconomicApiResult<List<EconomicDepartmentalDistributionInfo>>>> GetEconomicDepartmentInfosAsync(GetEconomicDepartmentInfosRequest request);
        /// <summary>
        /// Settings are fetched through an accounting-metadata-record request and come back in
        /// GetResult, not in EconomicApiResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GetResult<EconomicIntegrationSettings>>> GetEconomicIntegrationSettingsForAccountingMetadataRecordAsync(GetEconomicIntegrationSettingsForAccountingMetadataRecordRequest request);
        [MustUseReturnValue]
        Task<Response<EconomicApiResult<List<EconomicJournalInfo>>>> GetEconomicJournalInfosAsync(GetEconomicJournalInfosRequest request);
        [MustUseReturnValue]
        Task<Response<EconomicApiResult<List<EconomicVatAccountInfo>>>> GetEconomicVatAccountInfosAsync(GetEconomicVatAccountInfosRequest request);
        [MustUseReturnValue]
        Task<Response<Unit>> UpdateEconomicIntegrationSettingsAsync(UpdateEconomicIntegrationSettingsCommand command);
    }
}
