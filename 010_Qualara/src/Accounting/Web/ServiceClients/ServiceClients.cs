/*
 * Declares client contracts for several accounting service APIs. Most of them come as a pair: a
 * synchronous interface, plus an async interface that inherits it, so whoever implements the async
 * interface must supply both the blocking form and the Task-returning form of each operation. Each
 * operation takes a single command or request object and returns its outcome wrapped in
 * Response<T> or ResponseList<T>. Where both forms are declared here, the async member repeats the
 * sync member's name with an Async suffix and takes the same parameter type, so a caller can
 * switch forms without changing its arguments. The interfaces hold no state and impose no call
 * order; they only fix the signatures.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Accounting.Web.ServiceClients;
using ACW = Qualara.Accounting.Web;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Accounting.Web;
using Qualara.Communication.Web.ServiceClients;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Newtonsoft.Json;
using System.Net.Http;

namespace Qualara.Accounting.Web.ServiceClients
{
	/// <summary>
	/// Proxy for ICardIssuerApi
	/// </summary>
	public interface ICardIssuerApiServiceClient
	{
		/// <summary>
		/// Returns a bare int inside the Response. The batch form below instead returns a dedicated
		/// CreateCardIssuersResult, so single and batch creation are handled through different
		/// result types.
		/// </summary>
		[MustUseReturnValue]
		Response<int> CreateCardIssuer(CreateCardIssuerCommand command);
		[MustUseReturnValue]
		Response<CreateCardIssuersResult> CreateCardIssuers(CreateCardIssuersCommand command);
		/// <summary>
		/// The deletion outcome comes back as DeleteCardIssuerResult rather than Unit, so a caller
		/// gets a result object to inspect beyond the Response wrapper itself.
		/// </summary>
		[MustUseReturnValue]
		Response<DeleteCardIssuerResult> DeleteCardIssuer(DeleteCardIssuerCommand command);
		/// <summary>
		/// Returns a ResponseList of KeyedResult&lt;int, CardIssuer&gt;, so each issuer arrives
		/// paired with an int key. GetCardIssuer, by contrast, returns a single issuer wrapped in
		/// GetResult.
		/// </summary>
		[MustUseReturnValue]
		ResponseList< KeyedResult<int, CardIssuer> > GetAllCardIssuers(GetAllCardIssuersRequest request);
		[MustUseReturnValue]
		Response<GetResult<CardIssuer>> GetCardIssuer(GetCardIssuerRequest request);
		/// <summary>
		/// Has the same keyed-list shape as GetAllCardIssuers, but each entry carries the separate
		/// CardIssuerInfo type instead of CardIssuer.
		/// </summary>
		[MustUseReturnValue]
		ResponseList< KeyedResult<int, CardIssuerInfo> > GetCardIssuerInfos(GetCardIssuerInfosRequest request);
		/// <summary>
		/// The answer is the bool payload, which a caller reads out of the surrounding Response.
		/// </summary>
		[MustUseReturnValue]
		Response<bool> IsCardIssuerExists(IsCardIssuerExistsRequest request);
		/// <summary>
		/// Response&lt;Unit&gt; carries no data, so the Response wrapper is the only thing a caller
		/// gets back from an update.
		/// </summary>
		[MustUseReturnValue]
		Response<Unit> UpdateCardIssuer(UpdateCardIssuerCommand command);
	}

	/// <summary>
	/// Proxy for ICardIssuerApi
	/// </summary>
	public interface ICardIssuerApiServiceAsyncClient : ICardIssuerApiServiceClient
	{
		/// <summary>
		/// Because this interface extends ICardIssuerApiServiceClient, any implementation also
		/// provides all eight synchronous members above. Code that holds this type can therefore
		/// call either form.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<int>> CreateCardIssuerAsync(CreateCardIssuerCommand command);
		[MustUseReturnValue]
		Task<Response<CreateCardIssuersResult>> CreateCardIssuersAsync(CreateCardIssuersCommand command);
		[MustUseReturnValue]
		Task<Response<DeleteCardIssuerResult>> DeleteCardIssuerAsync(DeleteCardIssuerCommand command);
		[MustUseReturnValue]
		Task<ResponseList< KeyedResult<int, CardIssuer> >> GetAllCardIssuersAsync(GetAllCardIssuersRequest request);
		[MustUseReturnValue]
		Task<Response<GetResult<CardIssuer>>> GetCardIssuerAsync(GetCardIssuerRequest request);
		[MustUseReturnValue]
		Task<ResponseList< KeyedResult<int, CardIssuerInfo> >> GetCardIssuerInfosAsync(GetCardIssuerInfosRequest request);
		[MustUseReturnValue]
		Task<Response<bool>> IsCardIssuerExistsAsync(IsCardIssuerExistsRequest request);
		[MustUseReturnValue]
		Task<Response<Unit>> UpdateCardIssuerAsync(UpdateCardIssuerCommand command);
	}

	/// <summary>
	/// Proxy for ICreditorCategoryApi
	/// </summary>
	public interface ICreditorCategoryApiServiceClient
	{
		/// <summary>
		/// This check and the ForCurrentAccountingMetadata variant below both return
		/// CreditorCategoriesValidationResult and differ only in their request type, so one piece
		/// of handling code can process either result.
		/// </summary>
		[MustUseReturnValue]
		Response<CreditorCategoriesValidationResult> CheckCreditorCategoriesValid(CheckCreditorCategoriesValidRequest request);
		[MustUseReturnValue]
		Response<CreditorCategoriesValidationResult> CheckCreditorCategoriesValidForCurrentAccountingMetadata(CheckCreditorCategoriesValidForCurrentAccountingMetadataRequest request);
		[MustUseReturnValue]
		Response<int> CreateCreditorCategory(CreateCreditorCategoryCommand command);
		[MustUseReturnValue]
		Response<Unit> DeleteCreditorCategory(DeleteCreditorCategoryCommand command);
		/// <summary>
		/// Returns one category wrapped in GetResult for a single request.
		/// GetActorsCreditorCategory below covers many in one call.
		/// </summary>
		[MustUseReturnValue]
		Response<GetResult<CreditorCategory>> GetActorCreditorCategory(GetActorCreditorCategoryRequest request);
		/// <summary>
		/// Returns the separate CreditorCategoryOverrideModel type, wrapped in GetResult, rather
		/// than a plain CreditorCategory.
		/// </summary>
		[MustUseReturnValue]
		Response<GetResult<CreditorCategoryOverrideModel>> GetActorCreditorCategoryOverrideForEdit(GetActorCreditorCategoryOverrideForEditRequest request);
		[MustUseReturnValue]
		Response<GetResult<CreditorCategoryPreferences>> GetActorCreditorPreferences(GetActorCreditorPreferencesRequest request);
		/// <summary>
		/// Each entry is keyed by ActorToOrganizationalUnit, so every returned CreditorCategory
		/// stays tied to the actor and unit pairing it belongs to.
		/// </summary>
		[MustUseReturnValue]
		Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategory>>> GetActorsCreditorCategory(GetActorsCreditorCategoryRequest request);
		/// <summary>
		/// Has the same keyed shape as GetActorsCreditorCategory, but each value is a
		/// CreditorCategoryPreferences.
		/// </summary>
		[MustUseReturnValue]
		Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategoryPreferences>>> GetActorsCreditorPreferences(GetActorsCreditorPreferencesRequest request);
		/// <summary>
		/// Unlike the keyed lists above, this returns a flat IList of
		/// CreditorCategoryPreferencesEntry, so any grouping has to come from fields inside each
		/// entry.
		/// </summary>
		[MustUseReturnValue]
		Response<IList<CreditorCategoryPreferencesEntry>> GetAllActorCreditorPreferences(GetAllActorCreditorPreferencesRequest request);
		/// <summary>
		/// The result is typed as IReadOnlyList, so callers are given a list type that exposes no
		/// add or remove.
		/// </summary>
		[MustUseReturnValue]
		Response<IReadOnlyList<CreditorCategory>> GetCreditorCategoriesByOrganizationalUnit(GetCreditorCategoriesByOrganizationalUnitRequest request);
		[MustUseReturnValue]
		Response<IReadOnlyList<CreditorCategory>> GetCreditorCategoriesForEdit(GetCreditorCategoriesForEditRequest request);
		[MustUseReturnValue]
		Response<GetResult<CreditorCategory>> GetCreditorCategory(GetCreditorCategoryRequest request);
		/// <summary>
		/// Returns a DefinedLevelsInfo rather than a category, which sets it apart from the other
		/// getters in this interface.
		/// </summary>
		[MustUseReturnValue]
		Response<DefinedLevelsInfo> GetCreditorCategoryDefinedLevels(GetCreditorCategoryDefinedLevelsRequest request);
		/// <summary>
		/// The bool payload answers the uniqueness question for whatever the request carries.
		/// </summary>
		[MustUseReturnValue]
		Response<bool> IsCreditorCategorySystemNameUnique(IsCreditorCategorySystemNameUniqueRequest request);
		/// <summary>
		/// This command, ResetCreditorCategoryDefinedOnCurrentLevel and
		/// UseCreditorCategoryFromBaseLevel all return Response&lt;Unit&gt;, so the Response
		/// wrapper is the only feedback they give.
		/// </summary>
		[MustUseReturnValue]
		Response<Unit> PropagateCreditorCategoryToChildLevels(PropagateCreditorCategoryToChildLevelsCommand command);
		[MustUseReturnValue]
		Response<Unit> ResetCreditorCategoryDefinedOnCurrentLevel(ResetCreditorCategoryDefinedOnCurrentLevelCommand command);
		[MustUseReturnValue]
		Response<Unit> UpdateActorsCreditorCategory(UpdateActorsCreditorCategoryCommand command);
		[MustUseReturnValue]
		Response<Unit> UpdateCreditorCategory(UpdateCreditorCategoryCommand command);
		[MustUseReturnValue]
		Response<Unit> UseCreditorCategoryFromBaseLevel(UseCreditorCategoryFromBaseLevelCommand command);
	}

	/// <summary>
	/// Proxy for ICreditorCategoryApi
	/// </summary>
	public interface ICreditorCategoryApiServiceAsyncClient : ICreditorCategoryApiServiceClient
	{
		/// <summary>
		/// The Task form returns the same Response&lt;CreditorCategoriesValidationResult&gt; as the
		/// sync CheckCreditorCategoriesValid, so awaiting it yields the identical value type.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<CreditorCategoriesValidationResult>> CheckCreditorCategoriesValidAsync(CheckCreditorCategoriesValidRequest request);
		[MustUseReturnValue]
		Task<Response<CreditorCategoriesValidationResult>> CheckCreditorCategoriesValidForCurrentAccountingMetadataAsync(CheckCreditorCategoriesValidForCurrentAccountingMetadataRequest request);
		[MustUseReturnValue]
		Task<Response<int>> CreateCreditorCategoryAsync(CreateCreditorCategoryCommand command);
		[MustUseReturnValue]
		Task<Response<Unit>> DeleteCreditorCategoryAsync(DeleteCreditorCategoryCommand command);
		[MustUseReturnValue]
		Task<Response<GetResult<CreditorCategory>>> GetActorCreditorCategoryAsync(GetActorCreditorCategoryRequest request);
		[MustUseReturnValue]
		Task<Response<GetResult<CreditorCategoryOverrideModel>>> GetActorCreditorCategoryOverrideForEditAsync(GetActorCreditorCategoryOverrideForEditRequest request);
		[MustUseReturnValue]
		Task<Response<GetResult<CreditorCategoryPreferences>>> GetActorCreditorPreferencesAsync(GetActorCreditorPreferencesRequest request);
		[MustUseReturnValue]
		Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategory>>>> GetActorsCreditorCategoryAsync(GetActorsCreditorCategoryRequest request);
		[MustUseReturnValue]
		Task<Response<IList<KeyedResult<ActorToOrganizationalUnit, CreditorCategoryPreferences>>>> GetActorsCreditorPreferencesAsync(GetActorsCreditorPreferencesRequest request);
		[MustUseReturnValue]
		Task<Response<IList<CreditorCategoryPreferencesEntry>>> GetAllActorCreditorPreferencesAsync(GetAllActorCreditorPreferencesRequest request);
		[MustUseReturnValue]
		Task<Response<IReadOnlyList<CreditorCategory>>> GetCreditorCategoriesByOrganizationalUnitAsync(GetCreditorCategoriesByOrganizationalUnitRequest request);
		[MustUseReturnValue]
		Task<Response<IReadOnlyList<CreditorCategory>>> GetCreditorCategoriesForEditAsync(GetCreditorCategoriesForEditRequest request);
		[MustUseReturnValue]
		Task<Response<GetResult<CreditorCategory>>> GetCreditorCategoryAsync(GetCreditorCategoryRequest request);
		[MustUseReturnValue]
		Task<Response<DefinedLevelsInfo>> GetCreditorCategoryDefinedLevelsAsync(GetCreditorCategoryDefinedLevelsRequest request);
		[MustUseReturnValue]
		Task<Response<bool>> IsCreditorCategorySystemNameUniqueAsync(IsCreditorCategorySystemNameUniqueRequest request);
		[MustUseReturnValue]
		Task<Response<Unit>> PropagateCreditorCategoryToChildLevelsAsync(PropagateCreditorCategoryToChildLevelsCommand command);
		[MustUseReturnValue]
		Task<Response<Unit>> ResetCreditorCategoryDefinedOnCurrentLevelAsync(ResetCreditorCategoryDefinedOnCurrentLevelCommand command);
		[MustUseReturnValue]
		Task<Response<Unit>> UpdateActorsCreditorCategoryAsync(UpdateActorsCreditorCategoryCommand command);
		[MustUseReturnValue]
		Task<Response<Unit>> UpdateCreditorCategoryAsync(UpdateCreditorCategoryCommand command);
		[MustUseReturnValue]
		Task<Response<Unit>> UseCreditorCategoryFromBaseLevelAsync(UseCreditorCategoryFromBaseLevelCommand command);
	}

	/// <summary>
	/// Proxy for ICreditorCategorySupportApi
	/// </summary>
	public interface ICreditorCategorySupportApiServiceAsyncClient : ICreditorCategorySupportApiServiceClient
	{
		/// <summary>
		/// The synchronous members come through the inherited
		/// ICreditorCategorySupportApiServiceClient. This interface adds only the Task-returning
		/// form of the move operation, with Unit as its payload.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<Unit>> MoveEuVatFromCreditorAccountToCategoriesAsync(MoveEuVatFromCreditorAccountToCategoriesCommand command);
	}

	/// <summary>
	/// Proxy for IAppendixApi
	/// </summary>
	public interface IAppendixApiServiceClient
	{
		/// <summary>
		/// This command and BookDraftEntriesForAppendixes both return BookDraftEntriesResult. The
		/// plural form therefore hands back one combined result, not a separate result for each
		/// appendix.
		/// </summary>
		[MustUseReturnValue]
		Response<BookDraftEntriesResult> BookDraftEntriesForAppendix(BookDraftEntriesForAppendixCommand command);
		[MustUseReturnValue]
		Response<BookDraftEntriesResult> BookDraftEntriesForAppendixes(BookDraftEntriesForAppendixesCommand command);
		/// <summary>
		/// The outcome is typed by ChangeAppendixNumberResultCode inside CommandResult, so a caller
		/// branches on that code rather than on a bool.
		/// </summary>
		[MustUseReturnValue]
		Response<CommandResult<ChangeAppendixNumberResultCode>> ChangeAppendixNumber(ChangeAppendixNumberCommand command);
		/// <summary>
		/// Returns KeyedResult&lt;int, bool&gt; entries, giving one flag per int key.
		/// CheckAppendixesBooked below uses the same shape.
		/// </summary>
		[MustUseReturnValue]
		Response< IList<KeyedResult<int, bool>>> CheckAppendixesAutomaticBookingFailed(CheckAppendixesAutomaticBookingFailedRequest request);
		[MustUseReturnValue]
		Response< IList<KeyedResult<int, bool>>> CheckAppendixesBooked(CheckAppendixesBookedRequest request);
		/// <summary>
		/// Returns one bool for a single appendix request, whereas the two checks above return one
		/// flag per key.
		/// </summary>
		[MustUseReturnValue]
		Response<bool> CheckAppendixExportedToEconomic(CheckAppendixExportedToEconomicRequest request);
		/// <summary>
		/// Returns the dedicated CheckAppendixHasFinancialEntriesResult type instead of a bool.
		/// </summary>
		[MustUseReturnValue]
		Response<CheckAppendixHasFinancialEntriesResult> CheckAppendixHasFinancialEntries(CheckAppendixHasFinancialEntriesRequest request);
		/// <summary>
		/// Creation returns CreateAppendixResult, in contrast with CreateCardIssuer, which returns
		/// a bare int.
		/// </summary>
		[MustUseReturnValue]
		Response<CreateAppendixResult> CreateNextAppendixForDraft(CreateNextAppendixForDraftCommand command);
		[MustUseReturnValue]
		Response< ExportMediaItemAsAppendixAttachmentToEconomicResult> ExportMediaItemAsAppendixAttachmentToEconomic(ExportMediaItemAsAppendixAttachmentToEconomicCommand command);
		[MustUseReturnValue]
		Response<GetResult<Appendix>> GetAppendix(GetAppendixRequest request);
		[MustUseReturnValue]
		Response<GetResult<Appendix>> GetAppendixByNumber(GetAppendixByNumberRequest request);
		/// <summary>
		/// Returns AppendixPageResult, a paged result type shaped differently from the keyed lists
		/// elsewhere in this interface.
		/// </summary>
		[MustUseReturnValue]
		Response<AppendixPageResult> GetAppendixPage(GetAppendixPageRequest request);
		[MustUseReturnValue]
		Response<GetAppendixSumAmountResult> GetAppendixSumAmount(GetAppendixSumAmountRequest request);
		/// <summary>
		/// The result is a concrete List of KeyedResult&lt;int, AppendixAttachmentInfo&gt;, so each
		/// attachment info stays paired with its int key.
		/// </summary>
		[MustUseReturnValue]
		Response<List< KeyedResult<int, AppendixAttachmentInfo> >> GetFirstPdfAttachmentInfosByAppendixNumbers(GetFirstPdfAttachmentInfosByAppendixNumbersRequest request);
		[MustUseReturnValue]
		Response< LinkIncomingEmailToEntityResult> LinkIncomingEmailToAppendix(LinkIncomingEmailToAppendixCommand command);
		[MustUseReturnValue]
		Response<Unit> NotifyAppendixSourcesAttachmentsChanged(NotifyAppendixSourcesAttachmentsChangedCommand command);
		/// <summary>
		/// Returns only Response&lt;Unit&gt;, so the Response wrapper is all a caller gets back
		/// from this command.
		/// </summary>
		[MustUseReturnValue]
		Response<Unit> StartAppendixSettlementAtBooking(StartAppendixSettlementAtBookingCommand command);
	}

	/// <summary>
	/// Proxy for IBCMicrosoftCloudIntegrationApi
	/// </summary>
	public interface IBCMicrosoftCloudIntegrationApiServiceClient
	{
		/// <summary>
		/// Returns a CreateResult, which is a different creation result type from both the int of
		/// CreateCardIssuer and CreateAppendixResult.
		/// </summary>
		[MustUseReturnValue]
		Response<CreateResult> CreateBCMicrosoftCloudIntegrationSettings(CreateBCMicrosoftCloudIntegrationSettingsCommand command);
		/// <summary>
		/// The payload is itself a BCMicrosoftCloudApiProxyResponse wrapping an IList, so a caller
		/// unwraps two layers, the outer Response and then the proxy response, to reach the
		/// dimension references. GetBCMicrosoftCloudJournals uses the same nesting.
		/// </summary>
		[MustUseReturnValue]
		Response< BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudDimensionReference>>> GetBCMicrosoftCloudDimensions(GetBCMicrosoftCloudDimensionsRequest request);
		/// <summary>
		/// Unlike the dimensions and journals calls, this one returns the flat
		/// GetBcMicrosoftCloudDimensionValuesResult with no proxy-response layer.
		/// </summary>
		[MustUseReturnValue]
		Response<GetBcMicrosoftCloudDimensionValuesResult> GetBCMicrosoftCloudDimensionValues(GetBCMicrosoftCloudDimensionValuesRequest request);
		[MustUseReturnValue]
		Response<GetResult<BCMicrosoftCloudIntegrationSettings>> GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecord(GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecordRequest request);
		[MustUseReturnValue]
		Response< BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudJournalReference>>> GetBCMicrosoftCloudJournals(GetBCMicrosoftCloudJournalsRequest request);
		/// <summary>
		/// The bool payload is the validity answer for the company id carried in the request.
		/// </summary>
		[MustUseReturnValue]
		Response<bool> GetIsValidBCMicrosoftCloudCompanyId(GetIsValidBCMicrosoftCloudCompanyIdRequest request);
		[MustUseReturnValue]
		Response<Unit> UpdateBCMicrosoftCloudIntegrationSettings(UpdateBCMicrosoftCloudIntegrationSettingsCommand command);
	}

	/// <summary>
	/// Proxy for IBCMicrosoftCloudIntegrationApi
	/// </summary>
	public interface IBCMicrosoftCloudIntegrationApiServiceAsyncClient : IBCMicrosoftCloudIntegrationApiServiceClient
	{
		[MustUseReturnValue]
		Task<Response<CreateResult>> CreateBCMicrosoftCloudIntegrationSettingsAsync(CreateBCMicrosoftCloudIntegrationSettingsCommand command);
		[MustUseReturnValue]
		Task<Response< BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudDimensionReference>>>> GetBCMicrosoftCloudDimensionsAsync(GetBCMicrosoftCloudDimensionsRequest request);
		[MustUseReturnValue]
		Task<Response<GetBcMicrosoftCloudDimensionValuesResult>> GetBCMicrosoftCloudDimensionValuesAsync(GetBCMicrosoftCloudDimensionValuesRequest request);
		[MustUseReturnValue]
		Task<Response<GetResult<BCMicrosoftCloudIntegrationSettings>>> GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecordAsync(GetBCMicrosoftCloudIntegrationSettingsForAccountingMetadataRecordRequest request);
		[MustUseReturnValue]
		Task<Response< BCMicrosoftCloudApiProxyResponse<IList<BCMicrosoftCloudJournalReference>>>> GetBCMicrosoftCloudJournalsAsync(GetBCMicrosoftCloudJournalsRequest request);
		[MustUseReturnValue]
		Task<Response<bool>> GetIsValidBCMicrosoftCloudCompanyIdAsync(GetIsValidBCMicrosoftCloudCompanyIdRequest request);
		[MustUseReturnValue]
		Task<Response<Unit>> UpdateBCMicrosoftCloudIntegrationSettingsAsync(UpdateBCMicrosoftCloudIntegrationSettingsCommand command);
	}

	/// <summary>
	/// Proxy for IBookingOperationApi
	/// </summary>
	public interface IBookingOperationApiServiceClient
	{
		/// <summary>
		/// All three export commands return GetResult&lt;ExportAccountingEntriesResult&gt; and
		/// differ only in their command type, so one handler can process the results of every
		/// export target.
		/// </summary>
		[MustUseReturnValue]
		Response<GetResult<ExportAccountingEntriesResult>> ExportBookingOperationEntriesToBCMicrosoftCloud(ExportBookingOperationEntriesToBCMicrosoftCloudCommand command);
		[MustUseReturnValue]
		Response<GetResult<ExportAccountingEntriesResult>> ExportBookingOperationEntriesToEconomic(ExportBookingOperationEntriesToEconomicCommand command);
		[MustUseReturnValue]
		Response<GetResult<ExportAccountingEntriesResult>> ExportBookingOperationEntriesToInventioIt(ExportBookingOperationEntriesToInventioItCommand command);
		/// <summary>
		/// Booking operation entries and booking operations are paged through separate result
		/// types, GetBookingOperationEntriesPageResult and GetBookingOperationsPageResult.
		/// </summary>
		[MustUseReturnValue]
		Response<GetBookingOperationEntriesPageResult> GetBookingOperationEntriesPage(GetBookingOperationEntriesPageRequest request);
		[MustUseReturnValue]
		Response<GetBookingOperationsPageResult> GetBookingOperationsPage(GetBookingOperationsPageRequest request);
	}

	/// <summary>
	/// Proxy for IBookingOperationApi
	/// </summary>
	public interface IBookingOperationApiServiceAsyncClient : IBookingOperationApiServiceClient
	{
		/// <summary>
		/// Since this interface inherits IBookingOperationApiServiceClient, an implementation
		/// provides each of the five operations in both sync and Task form.
		/// </summary>
		[MustUseReturnValue]
		Task<Response<GetResult<ExportAccountingEntriesResult>>> ExportBookingOperationEntriesToBCMicrosoftCloudAsync(ExportBookingOperationEntriesToBCMicrosoftCloudCommand command);
		[MustUseReturnValue]
		Task<Response<GetResult<ExportAccountingEntriesResult>>> ExportBookingOperationEntriesToEconomicAsync(ExportBookingOperationEntriesToEconomicCommand command);
		[MustUseReturnValue]
		Task<Response<GetResult<ExportAccountingEntriesResult>>> ExportBookingOperationEntriesToInventioItAsync(ExportBookingOperationEntriesToInventioItCommand command);
		[MustUseReturnValue]
		Task<Response<GetBookingOperationEntriesPageResult>> GetBookingOperationEntriesPageAsync(GetBookingOperationEntriesPageRequest request);
		[MustUseReturnValue]
		Task<Response<GetBookingOperationsPageResult>> GetBookingOperationsPageAsync(GetBookingOperationsPageRequest request);
	}
}
