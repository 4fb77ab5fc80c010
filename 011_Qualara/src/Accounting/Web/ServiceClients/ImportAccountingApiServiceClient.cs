/*
 * Exposes the import-accounting operations of a remote service as pairs of methods, one blocking
 * and one returning a Task. Each method hands its request or command object to the inherited HTTP
 * sender as a POST, along with three route strings. The first two strings are the same for every
 * operation, and the third names the operation in camel case. Blocking variants catch any
 * exception, log it at warning level and rethrow it. Task variants return the sender's task
 * directly and log nothing. The class keeps no state of its own beyond what the base class holds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
	/// <summary>
	/// One object implements both the asynchronous and the synchronous client interfaces, so either
	/// interface can be handed out for the same instance. The base class is parameterised with the
	/// async interface, which the Service property satisfies by returning this object.
	/// </summary>
	internal class ImportAccountingApiServiceClient : WebClient<IImportAccountingApiServiceAsyncClient>, IImportAccountingApiServiceAsyncClient, IImportAccountingApiServiceClient
	{
		/// <summary>
		/// All three dependencies go to the base constructor unchanged, with no checks here; null
		/// handling is left to the base class. The logger is typed to this class, so warnings
		/// logged below are attributed to it.
		/// </summary>
		public ImportAccountingApiServiceClient(WebClientConfiguration config, ILog<ImportAccountingApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returning this means any base-class code that reaches the service through this property
		/// calls straight back into the methods below.
		/// </summary>
		public override IImportAccountingApiServiceAsyncClient Service
		{
			get { return this; }
		}

		/// <summary>
		/// Every Task variant follows this shape. If the sender throws before producing its task,
		/// the exception escapes directly. Otherwise, failures surface only when the caller awaits
		/// the returned task, and nothing is logged on this path, unlike the blocking twin. The
		/// result holds one entry per int key, each with its duplicate information.
		/// </summary>
		public Task<Response<IReadOnlyList<KeyedResult<int, ImportAccountingDraftEntriesProcessedDuplicateInfo>>>> CheckImportAccountingDraftEntriesProcessedDuplicatedAsync(CheckImportAccountingDraftEntriesProcessedDuplicatedRequest request)
		{
			// The route strings here must stay identical to those in the blocking variant below;
			// renaming an operation means editing both calls.
			var task = _httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<int, ImportAccountingDraftEntriesProcessedDuplicateInfo>>>>(request, "accounting", "importAccounting", "checkImportAccountingDraftEntriesProcessedDuplicated");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IReadOnlyList<KeyedResult<int, ImportAccountingDraftEntriesProcessedDuplicateInfo>>> CheckImportAccountingDraftEntriesProcessedDuplicated(CheckImportAccountingDraftEntriesProcessedDuplicatedRequest request)
		{
			// Every blocking variant uses this try/catch shape, so a maintainer changing the
			// logging policy must change it in each method.
			try
			{
				// The type argument decides what the sender deserialises into, so it must match
				// the declared return type of the method, here a read-only list of keyed results.
				return _httpSender.Post<Response<IReadOnlyList<KeyedResult<int, ImportAccountingDraftEntriesProcessedDuplicateInfo>>>>(request, "accounting", "importAccounting", "checkImportAccountingDraftEntriesProcessedDuplicated");
			}
			catch (Exception ex)
			{
				// ToString is logged rather than Message, so the entry includes the exception
				// type, the stack trace and any inner exceptions.
				_log.Warn(ex.ToString());
				// A bare throw rethrows the same exception with its original stack trace, so
				// callers see what the sender raised; a caller that also logs will record the
				// failure twice.
				throw;
			}
		}

		/// <summary>
		/// Clears a draft through a command object; the response is typed with Unit, like the other
		/// commands here that declare no specific result type.
		/// </summary>
		public Task<Response<Unit>> ClearImportAccountingDraftAsync(ClearImportAccountingDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "clearImportAccountingDraft");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Same route as the async variant; any failure is logged once here and then propagates to
		/// the caller unchanged.
		/// </summary>
		public Response<Unit> ClearImportAccountingDraft(ClearImportAccountingDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "clearImportAccountingDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Targets a single entry match, while the next pair uses the plural route; the two differ
		/// only in command type and the third route string.
		/// </summary>
		public Task<Response<Unit>> ClearImportAccountingDraftEntryMatchAsync(ClearImportAccountingDraftEntryMatchCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "clearImportAccountingDraftEntryMatch");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> ClearImportAccountingDraftEntryMatch(ClearImportAccountingDraftEntryMatchCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "clearImportAccountingDraftEntryMatch");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The plural form takes its own command type, so a caller cannot pass the single-match
		/// command to this route by mistake.
		/// </summary>
		public Task<Response<Unit>> ClearImportAccountingDraftEntryMatchesAsync(ClearImportAccountingDraftEntryMatchesCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "clearImportAccountingDraftEntryMatches");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> ClearImportAccountingDraftEntryMatches(ClearImportAccountingDraftEntryMatchesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "clearImportAccountingDraftEntryMatches");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Creation returns a CreateResult inside the Response rather than Unit, so callers read
		/// back what the server reports about the new draft from that wrapper.
		/// </summary>
		public Task<Response<CreateResult>> CreateImportAccountingDraftAsync(CreateImportAccountingDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "importAccounting", "createImportAccountingDraft");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// A failure during creation is logged and rethrown; no partial result is returned from
		/// this method in that case.
		/// </summary>
		public Response<CreateResult> CreateImportAccountingDraft(CreateImportAccountingDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateResult>>(command, "accounting", "importAccounting", "createImportAccountingDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns a dedicated result type for the created entries match instead of the general
		/// CreateResult used for drafts.
		/// </summary>
		public Task<Response<CreateImportAccountingDraftEntriesMatchResult>> CreateImportAccountingDraftEntriesMatchAsync(CreateImportAccountingDraftEntriesMatchCommand command)
		{
			var task = _httpSender.PostAsync<Response<CreateImportAccountingDraftEntriesMatchResult>>(command, "accounting", "importAccounting", "createImportAccountingDraftEntriesMatch");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<CreateImportAccountingDraftEntriesMatchResult> CreateImportAccountingDraftEntriesMatch(CreateImportAccountingDraftEntriesMatchCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateImportAccountingDraftEntriesMatchResult>>(command, "accounting", "importAccounting", "createImportAccountingDraftEntriesMatch");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Deletion of a whole draft goes through its own route and command type, separate from the
		/// single-entry deletion below.
		/// </summary>
		public Task<Response<Unit>> DeleteImportAccountingDraftAsync(DeleteImportAccountingDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "deleteImportAccountingDraft");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> DeleteImportAccountingDraft(DeleteImportAccountingDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "deleteImportAccountingDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Removes one draft entry; which entry is decided solely by the contents of the command
		/// object, since this method adds nothing to it.
		/// </summary>
		public Task<Response<Unit>> DeleteImportAccountingDraftEntryAsync(DeleteImportAccountingDraftEntryCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "deleteImportAccountingDraftEntry");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> DeleteImportAccountingDraftEntry(DeleteImportAccountingDraftEntryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "deleteImportAccountingDraftEntry");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// A read operation, so the parameter is a request rather than a command. The list comes
		/// back as a mutable IList, unlike the read-only list of the duplicate check.
		/// </summary>
		public Task<Response<IList<ImportAccountingDraftInfo>>> GetAllImportAccountingDraftInfosAsync(GetAllImportAccountingDraftInfosRequest request)
		{
			var task = _httpSender.PostAsync<Response<IList<ImportAccountingDraftInfo>>>(request, "accounting", "importAccounting", "getAllImportAccountingDraftInfos");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// The blocking form of the list read; an empty list and a thrown exception are different
		/// outcomes, and only the latter is logged here.
		/// </summary>
		public Response<IList<ImportAccountingDraftInfo>> GetAllImportAccountingDraftInfos(GetAllImportAccountingDraftInfosRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<ImportAccountingDraftInfo>>>(request, "accounting", "importAccounting", "getAllImportAccountingDraftInfos");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Single-draft reads wrap the draft in GetResult, and the same wrapper is used by the
		/// info, settings, dates range, not-matched amount and pending accounts reads below.
		/// </summary>
		public Task<Response<GetResult<ImportAccountingDraft>>> GetImportAccountingDraftAsync(GetImportAccountingDraftRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<ImportAccountingDraft>>>(request, "accounting", "importAccounting", "getImportAccountingDraft");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ImportAccountingDraft>> GetImportAccountingDraft(GetImportAccountingDraftRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ImportAccountingDraft>>>(request, "accounting", "importAccounting", "getImportAccountingDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads the account and organizational unit settings of a draft, wrapped in the same
		/// GetResult shape as the other single-object reads.
		/// </summary>
		public Task<Response<GetResult<ImportAccountingDraftAccountOuSettings>>> GetImportAccountingDraftAccountOuSettingsAsync(GetImportAccountingDraftAccountOuSettingsRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<ImportAccountingDraftAccountOuSettings>>>(request, "accounting", "importAccounting", "getImportAccountingDraftAccountOuSettings");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ImportAccountingDraftAccountOuSettings>> GetImportAccountingDraftAccountOuSettings(GetImportAccountingDraftAccountOuSettingsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ImportAccountingDraftAccountOuSettings>>>(request, "accounting", "importAccounting", "getImportAccountingDraftAccountOuSettings");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns the dates range wrapped in GetResult; the request object alone selects which
		/// draft is read.
		/// </summary>
		public Task<Response<GetResult<ImportAccountingDraftDatesRange>>> GetImportAccountingDraftDatesRangeAsync(GetImportAccountingDraftDatesRangeRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<ImportAccountingDraftDatesRange>>>(request, "accounting", "importAccounting", "getImportAccountingDraftDatesRange");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ImportAccountingDraftDatesRange>> GetImportAccountingDraftDatesRange(GetImportAccountingDraftDatesRangeRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ImportAccountingDraftDatesRange>>>(request, "accounting", "importAccounting", "getImportAccountingDraftDatesRange");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Paged entry reads use their own page result type instead of GetResult, so paging details
		/// live in that type and in the request.
		/// </summary>
		public Task<Response<GetImportAccountingDraftEntriesPageResult>> GetImportAccountingDraftEntriesPageAsync(GetImportAccountingDraftEntriesPageRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetImportAccountingDraftEntriesPageResult>>(request, "accounting", "importAccounting", "getImportAccountingDraftEntriesPage");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetImportAccountingDraftEntriesPageResult> GetImportAccountingDraftEntriesPage(GetImportAccountingDraftEntriesPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetImportAccountingDraftEntriesPageResult>>(request, "accounting", "importAccounting", "getImportAccountingDraftEntriesPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads only the info form of a draft, the same type that the all-infos route returns as a
		/// list.
		/// </summary>
		public Task<Response<GetResult<ImportAccountingDraftInfo>>> GetImportAccountingDraftInfoAsync(GetImportAccountingDraftInfoRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<ImportAccountingDraftInfo>>>(request, "accounting", "importAccounting", "getImportAccountingDraftInfo");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ImportAccountingDraftInfo>> GetImportAccountingDraftInfo(GetImportAccountingDraftInfoRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ImportAccountingDraftInfo>>>(request, "accounting", "importAccounting", "getImportAccountingDraftInfo");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Matches come back as int-keyed results, one KeyedResult per match, inside a mutable
		/// list.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, ImportAccountingDraftEntriesMatch>>>> GetImportAccountingDraftMatchesAsync(GetImportAccountingDraftMatchesRequest request)
		{
			var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, ImportAccountingDraftEntriesMatch>>>>(request, "accounting", "importAccounting", "getImportAccountingDraftMatches");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Same keyed-list shape as the async variant; the type argument must change in both places
		/// if the server's response shape changes.
		/// </summary>
		public Response<IList<KeyedResult<int, ImportAccountingDraftEntriesMatch>>> GetImportAccountingDraftMatches(GetImportAccountingDraftMatchesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, ImportAccountingDraftEntriesMatch>>>>(request, "accounting", "importAccounting", "getImportAccountingDraftMatches");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads the not-matched amount through the same GetResult wrapper; any calculation happens
		/// on the server, since this method only posts and returns.
		/// </summary>
		public Task<Response<GetResult<ImportAccountingDraftNotMatchedAmount>>> GetImportAccountingDraftNotMatchedAmountAsync(GetImportAccountingDraftNotMatchedAmountRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<ImportAccountingDraftNotMatchedAmount>>>(request, "accounting", "importAccounting", "getImportAccountingDraftNotMatchedAmount");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ImportAccountingDraftNotMatchedAmount>> GetImportAccountingDraftNotMatchedAmount(GetImportAccountingDraftNotMatchedAmountRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ImportAccountingDraftNotMatchedAmount>>>(request, "accounting", "importAccounting", "getImportAccountingDraftNotMatchedAmount");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Pending accounts are read as one GetResult object, not as a list.
		/// </summary>
		public Task<Response<GetResult<ImportAccountingDraftPendingAccounts>>> GetImportAccountingDraftPendingAccountsAsync(GetImportAccountingDraftPendingAccountsRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<ImportAccountingDraftPendingAccounts>>>(request, "accounting", "importAccounting", "getImportAccountingDraftPendingAccounts");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ImportAccountingDraftPendingAccounts>> GetImportAccountingDraftPendingAccounts(GetImportAccountingDraftPendingAccountsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ImportAccountingDraftPendingAccounts>>>(request, "accounting", "importAccounting", "getImportAccountingDraftPendingAccounts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Position lookup returns its result type directly inside Response, without a GetResult
		/// wrapper, unlike most other single-object reads here.
		/// </summary>
		public Task<Response<ImportAccountingMatchCandidatePosition>> GetImportAccountingMatchCandidatePositionAsync(GetImportAccountingMatchCandidatePositionRequest request)
		{
			var task = _httpSender.PostAsync<Response<ImportAccountingMatchCandidatePosition>>(request, "accounting", "importAccounting", "getImportAccountingMatchCandidatePosition");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ImportAccountingMatchCandidatePosition> GetImportAccountingMatchCandidatePosition(GetImportAccountingMatchCandidatePositionRequest request)
		{
			try
			{
				return _httpSender.Post<Response<ImportAccountingMatchCandidatePosition>>(request, "accounting", "importAccounting", "getImportAccountingMatchCandidatePosition");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The candidates page type is returned directly inside Response, as with the position
		/// lookup above.
		/// </summary>
		public Task<Response<ImportAccountingMatchCandidatesPage>> GetImportAccountingMatchCandidatesPageAsync(GetImportAccountingMatchCandidatesPageRequest request)
		{
			var task = _httpSender.PostAsync<Response<ImportAccountingMatchCandidatesPage>>(request, "accounting", "importAccounting", "getImportAccountingMatchCandidatesPage");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ImportAccountingMatchCandidatesPage> GetImportAccountingMatchCandidatesPage(GetImportAccountingMatchCandidatesPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<ImportAccountingMatchCandidatesPage>>(request, "accounting", "importAccounting", "getImportAccountingMatchCandidatesPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Importing into a draft is a command returning Unit, so the caller gets no data back
		/// beyond the Response wrapper and must read the draft afterwards to see the outcome.
		/// </summary>
		public Task<Response<Unit>> ImportAccountingToDraftAsync(ImportAccountingToDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "importAccountingToDraft");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> ImportAccountingToDraft(ImportAccountingToDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "importAccountingToDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// This route acts on all matched entries as selected by the server from the command's
		/// contents, rather than on one entry as in the next pair.
		/// </summary>
		public Task<Response<Unit>> MarkAllMatchedImportAccountingDraftEntriesProcessedAsync(MarkAllMatchedImportAccountingDraftEntriesProcessedCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "markAllMatchedImportAccountingDraftEntriesProcessed");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> MarkAllMatchedImportAccountingDraftEntriesProcessed(MarkAllMatchedImportAccountingDraftEntriesProcessedCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "markAllMatchedImportAccountingDraftEntriesProcessed");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Marks one entry; the command object carries the identification, and this method adds
		/// nothing to the payload.
		/// </summary>
		public Task<Response<Unit>> MarkImportAccountingDraftEntryProcessedAsync(MarkImportAccountingDraftEntryProcessedCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "markImportAccountingDraftEntryProcessed");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> MarkImportAccountingDraftEntryProcessed(MarkImportAccountingDraftEntryProcessedCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "markImportAccountingDraftEntryProcessed");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Creates matches between entries through a Unit-returning command, while the
		/// create-entries-match pair above returns a dedicated result type.
		/// </summary>
		public Task<Response<Unit>> MatchImportAccountingDraftEntriesAsync(MatchImportAccountingDraftEntriesCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "matchImportAccountingDraftEntries");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> MatchImportAccountingDraftEntries(MatchImportAccountingDraftEntriesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "matchImportAccountingDraftEntries");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Parsing goes through a command whose result type is specific to parsing, so callers can
		/// read parse output from the Response.
		/// </summary>
		public Task<Response<ParseImportAccountingFileResult>> ParseImportAccountingFileAsync(ParseImportAccountingFileCommand command)
		{
			var task = _httpSender.PostAsync<Response<ParseImportAccountingFileResult>>(command, "accounting", "importAccounting", "parseImportAccountingFile");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ParseImportAccountingFileResult> ParseImportAccountingFile(ParseImportAccountingFileCommand command)
		{
			try
			{
				return _httpSender.Post<Response<ParseImportAccountingFileResult>>(command, "accounting", "importAccounting", "parseImportAccountingFile");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Processing returns its own result type rather than Unit, so outcome details come back in
		/// the Response.
		/// </summary>
		public Task<Response<ProcessImportAccountingDraftEntriesResult>> ProcessImportAccountingDraftEntriesAsync(ProcessImportAccountingDraftEntriesCommand command)
		{
			var task = _httpSender.PostAsync<Response<ProcessImportAccountingDraftEntriesResult>>(command, "accounting", "importAccounting", "processImportAccountingDraftEntries");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ProcessImportAccountingDraftEntriesResult> ProcessImportAccountingDraftEntries(ProcessImportAccountingDraftEntriesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<ProcessImportAccountingDraftEntriesResult>>(command, "accounting", "importAccounting", "processImportAccountingDraftEntries");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Sets the organizational unit of one draft entry; the unit and entry are both taken from
		/// the command as built by the caller.
		/// </summary>
		public Task<Response<Unit>> SetImportAccountingDraftEntryOrganizationalUnitAsync(SetImportAccountingDraftEntryOrganizationalUnitCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "setImportAccountingDraftEntryOrganizationalUnit");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> SetImportAccountingDraftEntryOrganizationalUnit(SetImportAccountingDraftEntryOrganizationalUnitCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "setImportAccountingDraftEntryOrganizationalUnit");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Update returns Unit like the other state-changing commands here; the caller learns of a
		/// failure only through the Response contents or a thrown exception.
		/// </summary>
		public Task<Response<Unit>> UpdateImportAccountingDraftAsync(UpdateImportAccountingDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "importAccounting", "updateImportAccountingDraft");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Last of the blocking variants, with the same try/catch shape: log at warning level, then
		/// rethrow unchanged.
		/// </summary>
		public Response<Unit> UpdateImportAccountingDraft(UpdateImportAccountingDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "importAccounting", "updateImportAccountingDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
