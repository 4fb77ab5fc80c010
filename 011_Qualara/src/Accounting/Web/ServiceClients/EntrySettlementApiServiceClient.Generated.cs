/*
 * Calls the accounting service's entry settlement operations over HTTP, with one pair of methods
 * per remote operation. Each pair sends the same request or command object through the inherited
 * IHttpSender with the same three route strings: "accounting", the "entrySettlement" area and the
 * operation name. The two methods differ only in how the caller waits. The Async method hands back
 * the sender's task as it is, while the blocking method calls Post and logs any exception as a
 * warning before rethrowing it. Service returns the instance itself, so one object backs both the
 * async and the blocking client interface.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System;

namespace Qualara.Accounting.Web.ServiceClients
{
	/// <summary>
	/// Implements the async and the blocking client interfaces together, so either interface can be
	/// served by this one instance and its single sender.
	/// </summary>
	internal class EntrySettlementApiServiceClient : WebClient<IEntrySettlementApiServiceAsyncClient>, IEntrySettlementApiServiceAsyncClient, IEntrySettlementApiServiceClient
	{
		/// <summary>
		/// Adds no setup of its own: the configuration, typed logger and sender all go to the base
		/// constructor, and the methods below use the inherited _httpSender and _log.
		/// </summary>
		public EntrySettlementApiServiceClient(WebClientConfiguration config, ILog<EntrySettlementApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{

		}

		/// <summary>
		/// Service exposes this instance itself as the async client, so no separate object is built
		/// for it.
		/// </summary>
		public override IEntrySettlementApiServiceAsyncClient Service => this;
	
		public Task<Response<CheckSettlementsExistForActorsResult>> CheckSettlementsExistForActorsAsync(CheckSettlementsExistForActorsRequest request)
		{
			// The task comes straight from the sender and has no try/catch around it, so a failed
			// call reaches the caller when the task is awaited and is not logged here, unlike the
			// blocking variant.
			var task = _httpSender.PostAsync<Response<CheckSettlementsExistForActorsResult>>(request, "accounting", "entrySettlement", "checkSettlementsExistForActors");
			task.ConfigureAwait(false);
			return task;
		}
		
		/// <summary>
		/// The blocking variant waits for the sender's Post to return the typed Response before
		/// handing it to the caller.
		/// </summary>
		public Response<CheckSettlementsExistForActorsResult> CheckSettlementsExistForActors(CheckSettlementsExistForActorsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<CheckSettlementsExistForActorsResult>>(request, "accounting", "entrySettlement", "checkSettlementsExistForActors");
			}
			catch (Exception e)
			{
				// ToString puts the exception type, message and stack trace into the warning. The
				// bare throw then rethrows the same exception with its original stack trace, so
				// callers still see the failure and logging never swallows it.
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<DeletedEntrySettlementRelationsPage>> GetDeletedEntrySettlementRelationsPageAsync(GetDeletedEntrySettlementRelationsPageRequest request)
		{
			// The last route string names the remote operation and is repeated in the blocking
			// variant below, so renaming an operation means changing both strings of the pair.
			var task = _httpSender.PostAsync<Response<DeletedEntrySettlementRelationsPage>>(request, "accounting", "entrySettlement", "getDeletedEntrySettlementRelationsPage");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<DeletedEntrySettlementRelationsPage> GetDeletedEntrySettlementRelationsPage(GetDeletedEntrySettlementRelationsPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<DeletedEntrySettlementRelationsPage>>(request, "accounting", "entrySettlement", "getDeletedEntrySettlementRelationsPage");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// The type argument given to the sender sets the shape the reply is read into. Here that
		/// is GetResult wrapping an IList, whereas GetEntrySettlementRelationsForEntries uses
		/// GetListResult, so the two result shapes are not interchangeable.
		/// </summary>
		public Task<Response<GetResult<IList<EntrySettlementRelation>>>> GetEntrySettlementRelationsForActorAsync(GetEntrySettlementRelationsForActorRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<IList<EntrySettlementRelation>>>>(request, "accounting", "entrySettlement", "getEntrySettlementRelationsForActor");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<IList<EntrySettlementRelation>>> GetEntrySettlementRelationsForActor(GetEntrySettlementRelationsForActorRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<IList<EntrySettlementRelation>>>>(request, "accounting", "entrySettlement", "getEntrySettlementRelationsForActor");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<GetListResult<EntrySettlementRelation>>> GetEntrySettlementRelationsForEntriesAsync(GetEntrySettlementRelationsForEntriesRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetListResult<EntrySettlementRelation>>>(request, "accounting", "entrySettlement", "getEntrySettlementRelationsForEntries");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetListResult<EntrySettlementRelation>> GetEntrySettlementRelationsForEntries(GetEntrySettlementRelationsForEntriesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetListResult<EntrySettlementRelation>>>(request, "accounting", "entrySettlement", "getEntrySettlementRelationsForEntries");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<GetResult<IList<EntrySettlementRelation>>>> GetEntrySettlementRelationsForEntryAsync(GetEntrySettlementRelationsForEntryRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<IList<EntrySettlementRelation>>>>(request, "accounting", "entrySettlement", "getEntrySettlementRelationsForEntry");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<GetResult<IList<EntrySettlementRelation>>> GetEntrySettlementRelationsForEntry(GetEntrySettlementRelationsForEntryRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<IList<EntrySettlementRelation>>>>(request, "accounting", "entrySettlement", "getEntrySettlementRelationsForEntry");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// The reply is a plain IList of KeyedResult values typed by AppendixSettlementKey and
		/// AppendixSettlementState, with no GetResult wrapper inside the Response.
		/// </summary>
		public Task<Response<IList<KeyedResult<AppendixSettlementKey, AppendixSettlementState>>>> GetSettlementStateForAppendicesAsync(GetSettlementStateForAppendicesRequest request)
		{
			var task = _httpSender.PostAsync<Response<IList<KeyedResult<AppendixSettlementKey, AppendixSettlementState>>>>(request, "accounting", "entrySettlement", "getSettlementStateForAppendices");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<IList<KeyedResult<AppendixSettlementKey, AppendixSettlementState>>> GetSettlementStateForAppendices(GetSettlementStateForAppendicesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<AppendixSettlementKey, AppendixSettlementState>>>>(request, "accounting", "entrySettlement", "getSettlementStateForAppendices");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Commands take the same PostAsync path as queries. With Unit as the result type, the
		/// reply carries nothing beyond the Response wrapper itself.
		/// </summary>
		public Task<Response<Unit>> PerformAppendixInternalSettlementsAsync(PerformAppendixInternalSettlementsCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "entrySettlement", "performAppendixInternalSettlements");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<Unit> PerformAppendixInternalSettlements(PerformAppendixInternalSettlementsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "entrySettlement", "performAppendixInternalSettlements");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Operations that change settlement data are posted exactly like the reads, so every call
		/// in this class goes through Post or PostAsync.
		/// </summary>
		public Task<Response<PerformAutomaticSettlementResult>> PerformAutomaticSettlementAsync(PerformAutomaticSettlementCommand command)
		{
			var task = _httpSender.PostAsync<Response<PerformAutomaticSettlementResult>>(command, "accounting", "entrySettlement", "performAutomaticSettlement");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<PerformAutomaticSettlementResult> PerformAutomaticSettlement(PerformAutomaticSettlementCommand command)
		{
			try
			{
				return _httpSender.Post<Response<PerformAutomaticSettlementResult>>(command, "accounting", "entrySettlement", "performAutomaticSettlement");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	
		public Task<Response<PerformEntriesSettlementResult>> PerformEntriesSettlementAsync(PerformEntriesSettlementCommand command)
		{
			// Only the command type and the operation string differ from the neighbouring
			// settlement command. The typed result is PerformEntriesSettlementResult rather than
			// PerformAutomaticSettlementResult.
			var task = _httpSender.PostAsync<Response<PerformEntriesSettlementResult>>(command, "accounting", "entrySettlement", "performEntriesSettlement");
			task.ConfigureAwait(false);
			return task;
		}
		
		public Response<PerformEntriesSettlementResult> PerformEntriesSettlement(PerformEntriesSettlementCommand command)
		{
			try
			{
				return _httpSender.Post<Response<PerformEntriesSettlementResult>>(command, "accounting", "entrySettlement", "performEntriesSettlement");
			}
			catch (Exception e)
			{
				// A failure here is logged once in this method and then rethrown, so a caller that
				// logs again will record the same exception twice.
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
