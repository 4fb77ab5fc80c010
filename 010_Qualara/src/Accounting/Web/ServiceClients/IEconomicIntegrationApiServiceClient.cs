/*
 * Synchronous contract for the Economic integration: settings are created, read by accounting
 * metadata record and updated, and account, actor-create, department, journal and VAT account info
 * is fetched. Every member returns a Response and is marked MustUseReturnValue.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IEconomicIntegrationApiServiceClient
    {
        /// <summary>
        /// Creation returns CreateResult while update returns Unit, so only creation yields data
        /// beyond the Response itself.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateEconomicIntegrationSettings(CreateEconomicIntegrationSettingsCommand command);
        [MustUseReturnValue]
        Response<EconomicApiResult<List<EconomicAccountInfo>>> GetEconomicAccountInfos(GetEconomicAccountInfosRequest request);
        /// <summary>
        /// Unlike the other info lookups, this one wraps a single EconomicActorsCreateInfo instead
        /// of a List.
        /// </summary>
        [MustUseReturnValue]
        Response<EconomicApiResult<EconomicActorsCreateInfo>> GetEconomicActorsCreateInfo(GetEconomicActorsCreateInfoRequest request);
        [MustUseReturnValue]
        Response<EconomicApiResult<List<EconomicDepartmentalDistributionInfo>>> GetEconomicDepartmentInfos(GetEconomicDepartmentInfosRequest request);
        [MustUseReturnValue]
        Response<GetResult<EconomicIntegrationSettings>> GetEconomicIntegrationSettingsForAccountingMetadataRecord(GetEconomicIntegrationSettingsForAccountingMetadataRecordRequest request);
        [MustUseReturnValue]
        Response<EconomicApiResult<List<EconomicJournalInfo>>> GetEconomicJournalInfos(GetEconomicJournalInfosRequest request);
        [MustUseReturnValue]
        Response<EconomicApiResult<List<EconomicVatAccountInfo>>> GetEconomicVatAccountInfos(GetEconomicVatAccountInfosRequest request);
        [MustUseReturnValue]
        Response<Unit> UpdateEconomicIntegrationSettings(UpdateEconomicIntegrationSettingsCommand command);
    }
}
