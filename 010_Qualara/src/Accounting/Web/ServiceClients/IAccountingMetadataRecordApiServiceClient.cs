/*
 * Declares the blocking client contract for accounting metadata records. It covers lookups by id,
 * by organizational unit or in bulk, a model variant of the single lookups, creation and update,
 * and checks such as name uniqueness. Every member takes one request or command object, returns
 * its result inside a Response-based wrapper, and carries the MustUseReturnValue attribute.
 */
using Qualara.Core.Contract.Api.Attributes;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Calls here return their Response directly rather than a Task, so each call completes before the
/// caller continues.
/// </summary>
public interface IAccountingMetadataRecordApiServiceClient
{
	[MustUseReturnValue]
	Response<CheckExportToEconomicTurnedOnResult> CheckExportToEconomicTurnedOn(CheckExportToEconomicTurnedOnRequest request);

	[MustUseReturnValue]
	Response<CreateResult> CreateAccountingMetadataRecord(CreateAccountingMetadataRecordCommand command);

	[MustUseReturnValue]
	Response<IList<AccountingMetadataRecord>> GetAccessibleAccountingMetadataRecords(GetAccessibleAccountingMetadataRecordsRequest request);

	[MustUseReturnValue]
	Response<GetResult<AccountingMetadataRecord>> GetAccountingMetadataRecord(GetAccountingMetadataRecordRequest request);

	[MustUseReturnValue]
	Response<GetResult<AccountingMetadataRecord>> GetAccountingMetadataRecordByOrganizationalUnit(GetAccountingMetadataRecordByOrganizationalUnitRequest request);

	/// <summary>
	/// This is the bulk form of the single organizational-unit lookup. Instead of one GetResult, it
	/// returns a list of KeyedResult entries, and each entry carries its own int key alongside the
	/// record.
	/// </summary>
	[MustUseReturnValue]
	Response<IList<KeyedResult<int, AccountingMetadataRecord>>> GetAccountingMetadataRecordByOrganizationalUnits(GetAccountingMetadataRecordByOrganizationalUnitsRequest request);

	/// <summary>
	/// The model variants return AccountingMetadataRecordModel instead of AccountingMetadataRecord,
	/// wrapped in GetResult the same way as the plain lookups.
	/// </summary>
	[MustUseReturnValue]
	Response<GetResult<AccountingMetadataRecordModel>> GetAccountingMetadataRecordModel(GetAccountingMetadataRecordModelRequest request);

	[MustUseReturnValue]
	Response<GetResult<AccountingMetadataRecordModel>> GetAccountingMetadataRecordModelByOrganizationalUnit(GetAccountingMetadataRecordModelByOrganizationalUnitRequest request);

	/// <summary>
	/// The other list-returning members wrap an IList in Response, but this one returns a
	/// ResponseList of KeyedResult entries, so callers read it through a different wrapper type.
	/// </summary>
	[MustUseReturnValue]
	ResponseList<KeyedResult<int, AccountingMetadataRecordModel>> GetAccountingMetadataRecordModels(GetAccountingMetadataRecordModelsRequest request);

	[MustUseReturnValue]
	Response<AccountingTaxIdentifierResult> GetAccountingTaxIdentifier(GetAccountingTaxIdentifierRequest request);

	[MustUseReturnValue]
	Response<IList<AccountingMetadataRecord>> GetAllAccountingMetadataRecords(GetAllAccountingMetadataRecordsRequest request);

	/// <summary>
	/// This uses the same request-to-list pattern as GetAllAccountingMetadataRecords, but each item
	/// is an AccountingMetadataRecordWithAccounts.
	/// </summary>
	[MustUseReturnValue]
	Response<IList<AccountingMetadataRecordWithAccounts>> GetAllAccountingMetadataRecordsWithAccounts(GetAllAccountingMetadataRecordsWithAccountsRequest request);

	/// <summary>
	/// This returns only int values, not records, so a caller that needs record data for them must
	/// make a further call.
	/// </summary>
	[MustUseReturnValue]
	Response<IList<int>> GetOrganizationalUnitsWithSameAccountingMetadataRecord(GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest request);

	[MustUseReturnValue]
	Response<bool> IsAccountingMetadataRecordNameUnique(IsAccountingMetadataRecordNameUniqueRequest request);

	/// <summary>
	/// Update returns Response&lt;Unit&gt;, while create returns a CreateResult, so only creation
	/// hands back a result object of its own.
	/// </summary>
	[MustUseReturnValue]
	Response<Unit> UpdateAccountingMetadataRecord(UpdateAccountingMetadataRecordCommand command);
}
