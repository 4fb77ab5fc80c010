/*
 * Task-returning client for accounting metadata records that extends the synchronous interface.
 * Records can be fetched singly, by organizational unit or for several units at once, in either
 * record or model form, and list calls return all records, accessible records, or records together
 * with their accounts. It also creates and updates records, checks name uniqueness, resolves the
 * tax identifier and reports whether export to economic is turned on.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IAccountingMetadataRecordApiServiceAsyncClient : IAccountingMetadataRecordApiServiceClient
    {
        /// <summary>
        /// The export check has its own result type rather than a bare bool.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<CheckExportToEconomicTurnedOnResult>> CheckExportToEconomicTurnedOnAsync(CheckExportToEconomicTurnedOnRequest request);

        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateAccountingMetadataRecordAsync(CreateAccountingMetadataRecordCommand command);

        /// <summary>
        /// The accessible and all-records variants return the same IList of
        /// AccountingMetadataRecord, and only the request type tells them apart.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<AccountingMetadataRecord>>> GetAccessibleAccountingMetadataRecordsAsync(GetAccessibleAccountingMetadataRecordsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<AccountingMetadataRecord>>> GetAccountingMetadataRecordAsync(GetAccountingMetadataRecordRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<AccountingMetadataRecord>>> GetAccountingMetadataRecordByOrganizationalUnitAsync(GetAccountingMetadataRecordByOrganizationalUnitRequest request);

        /// <summary>
        /// The multi-unit lookup pairs each record with an int key and wraps the list in a
        /// Response, while the model variant further down returns a ResponseList instead.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<KeyedResult<int, AccountingMetadataRecord>>>> GetAccountingMetadataRecordByOrganizationalUnitsAsync(GetAccountingMetadataRecordByOrganizationalUnitsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<AccountingMetadataRecordModel>>> GetAccountingMetadataRecordModelAsync(GetAccountingMetadataRecordModelRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<AccountingMetadataRecordModel>>> GetAccountingMetadataRecordModelByOrganizationalUnitAsync(GetAccountingMetadataRecordModelByOrganizationalUnitRequest request);

        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, AccountingMetadataRecordModel>>> GetAccountingMetadataRecordModelsAsync(GetAccountingMetadataRecordModelsRequest request);

        [MustUseReturnValue]
        Task<Response<AccountingTaxIdentifierResult>> GetAccountingTaxIdentifierAsync(GetAccountingTaxIdentifierRequest request);

        [MustUseReturnValue]
        Task<Response<IList<AccountingMetadataRecord>>> GetAllAccountingMetadataRecordsAsync(GetAllAccountingMetadataRecordsRequest request);

        [MustUseReturnValue]
        Task<Response<IList<AccountingMetadataRecordWithAccounts>>> GetAllAccountingMetadataRecordsWithAccountsAsync(GetAllAccountingMetadataRecordsWithAccountsRequest request);

        /// <summary>
        /// Returns only int values in an IList, not records.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<IList<int>>> GetOrganizationalUnitsWithSameAccountingMetadataRecordAsync(GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest request);

        /// <summary>
        /// Answers with a bare bool, like the account group system name check.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsAccountingMetadataRecordNameUniqueAsync(IsAccountingMetadataRecordNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateAccountingMetadataRecordAsync(UpdateAccountingMetadataRecordCommand command);
    }
}
