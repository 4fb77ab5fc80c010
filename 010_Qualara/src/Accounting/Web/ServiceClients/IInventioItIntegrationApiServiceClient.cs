/*
 * Declares sync and async client contracts for InventioIt integration. They create, update and
 * fetch stored integration settings, and list accounts, departments and journals. Each of the
 * three list calls nests an InventioItApiResult inside the Response. A caller must therefore
 * unwrap two layers of outcome, the client Response and the InventioIt result, before reaching the
 * list.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
#endregion

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IInventioItIntegrationApiServiceClient
    {
        /// <summary>
        /// Creation returns a CreateResult, while the matching update returns Response&lt;Unit&gt;.
        /// </summary>
        [MustUseReturnValue]
        Response<CreateResult> CreateInventioItIntegrationSettings(CreateInventioItIntegrationSettingsCommand command);

        /// <summary>
        /// The list is an IList inside InventioItApiResult inside Response. Each layer has to be
        /// checked in turn before the accounts are read.
        /// </summary>
        [MustUseReturnValue]
        Response<InventioItApiResult<IList<InventioItAccountModel>>> GetInventioItAccounts(GetInventioItAccountsRequest request);

        /// <summary>
        /// Departments are returned as InventioItDimensionValueModel items, not a
        /// department-specific type.
        /// </summary>
        [MustUseReturnValue]
        Response<InventioItApiResult<IList<InventioItDimensionValueModel>>> GetInventioItDepartments(GetInventioItDepartmentsRequest request);

        /// <summary>
        /// Settings are looked up through an accounting metadata record given in the request, not
        /// by a settings id. They are wrapped in GetResult.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<InventioItIntegrationSettings>> GetInventioItIntegrationSettingsForAccountingMetadataRecord(GetInventioItIntegrationSettingsForAccountingMetadataRecordRequest request);

        [MustUseReturnValue]
        Response<InventioItApiResult<IList<InventioItJournalReference>>> GetInventioItJournals(GetInventioItJournalsRequest request);

        [MustUseReturnValue]
        Response<Unit> UpdateInventioItIntegrationSettings(UpdateInventioItIntegrationSettingsCommand command);
    }

    /// <summary>
    /// The async interface repeats all six operations with Task-wrapped returns and inherits the
    /// synchronous ones, so an implementation provides twelve methods.
    /// </summary>
    public interface IInventioItIntegrationApiServiceAsyncClient : IInventioItIntegrationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateInventioItIntegrationSettingsAsync(CreateInventioItIntegrationSettingsCommand command);

        [MustUseReturnValue]
        Task<Response<InventioItApiResult<IList<InventioItAccountModel>>>> GetInventioItAccountsAsync(GetInventioItAccountsRequest request);

        [MustUseReturnValue]
        Task<Response<InventioItApiResult<IList<InventioItDimensionValueModel>>>> GetInventioItDepartmentsAsync(GetInventioItDepartmentsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<InventioItIntegrationSettings>>> GetInventioItIntegrationSettingsForAccountingMetadataRecordAsync(GetInventioItIntegrationSettingsForAccountingMetadataRecordRequest request);

        [MustUseReturnValue]
        Task<Response<InventioItApiResult<IList<InventioItJournalReference>>>> GetInventioItJournalsAsync(GetInventioItJournalsRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateInventioItIntegrationSettingsAsync(UpdateInventioItIntegrationSettingsCommand command);
    }
}
