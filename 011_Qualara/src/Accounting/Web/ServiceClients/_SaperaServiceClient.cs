/*
 * Gives the accounting service three typed HTTP clients: economic integration, end of year and
 * exchange rates. Each builds on the shared WebClient base and offers every operation in a
 * task-returning form and a blocking form. Each method passes its request or command object to the
 * injected IHttpSender, together with three route strings. The first string is "accounting" in
 * every method. The second is shared by all methods of one class. The third differs per operation.
 * The Response<T> type argument decides what the reply is deserialized into. The constructors hand
 * the logger and sender to the base class, and the methods then use them through the inherited
 * _httpSender and _log. Blocking methods write the full exception text as a warning and rethrow
 * it. Async methods return the sender's task without awaiting it.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// EconomicIntegrationApiServiceClient
    /// </summary>
    internal class EconomicIntegrationApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IEconomicIntegrationApiServiceAsyncClient>, IEconomicIntegrationApiServiceAsyncClient, IEconomicIntegrationApiServiceClient
    {
        /// <summary>
        /// Initialize a new EconomicIntegrationApiServiceClient
        /// </summary>
        /// <param name="config">WebClientConfiguration</param>
        /// <param name="log">ILog Interface</param>
        /// <param name="httpSender">IHttpSender Interface</param>
        public EconomicIntegrationApiServiceClient(WebClientConfiguration config, ILog<EconomicIntegrationApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Get EconomicIntegrationApiServiceAsyncClient
        /// </summary>
        public override IEconomicIntegrationApiServiceAsyncClient Service
        {
            // Returns the instance itself. The base class is generic over the async interface, and
            // this class implements that interface too, so Service exposes this object's own
            // task-returning methods without a second object.
            get { return this; }
        }

        /// <summary>
        /// Create Economic Integration Seetings
        /// </summary>
        /// <param name="command">CreateEconomicIntegrationSettingsCommand</param>
        public Task<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>> CreateEconomicIntegrationSettingsAsync(CreateEconomicIntegrationSettingsCommand command)
        {
            // Starts the POST and hands back the sender's task without awaiting it, so this method
            // builds no async state machine. Any exception the task carries is seen only when the
            // caller awaits it, and this method writes no warning for it, unlike the blocking
            // CreateEconomicIntegrationSettings.
            var response = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(command, "accounting", "economicIntegration", "createEconomicIntegrationSettings");
            response.ConfigureAwait(false);

            // Returning the task instead of its result keeps this method from blocking on the HTTP
            // round trip; the caller chooses when to await it.
            return response;
        }

        /// <summary>
        /// Create Economic Integration Seetings
        /// </summary>
        /// <param name="command">CreateEconomicIntegrationSettingsCommand</param>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CreateResult> CreateEconomicIntegrationSettings(CreateEconomicIntegrationSettingsCommand command)
        {
            // Uses the same three route strings as the async form. The two must be kept in step,
            // or the blocking and awaited paths would reach different operations.
            try
            {
                // Post blocks until the reply has been deserialized into Response<CreateResult>.
                // This call is the only statement inside try, so only failures raised during the
                // send or the deserialization reach the catch.
                return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.CreateResult>>(command, "accounting", "economicIntegration", "createEconomicIntegrationSettings");
            }
            catch (Exception ex)
            {
                // ToString is used instead of Message, so the warning holds the exception type,
                // its stack trace and any inner exceptions, not just the text.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception object with its original stack trace.
                // Catching here adds only the log entry and never swallows the error or turns it
                // into a response.
                throw;
            }
        }

        /// <summary>
        /// Get Economic Account Infos
        /// </summary>
        /// <param name="request">GetEconomicAccountInfosRequest</param>
        public Task<Response<EconomicApiResult<List<EconomicAccountInfo>>>> GetEconomicAccountInfosAsync(GetEconomicAccountInfosRequest request)
        {
            // Reads also go through POST: the whole request object is handed to the sender as the
            // payload. The reply is an EconomicApiResult wrapping a list of EconomicAccountInfo.
            var response = _httpSender.PostAsync<Response<EconomicApiResult<List<EconomicAccountInfo>>>>(request, "accounting", "economicIntegration", "getEconomicAccountInfos");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Economic Account Infos
        /// </summary>
        /// <param name="request">GetEconomicAccountInfosRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EconomicApiResult<List<EconomicAccountInfo>>> GetEconomicAccountInfos(GetEconomicAccountInfosRequest request)
        {
            try
            {
                // The generic argument must match the async twin exactly. Both rely on the sender
                // deserializing into the same nested Response, EconomicApiResult and List shape.
                return _httpSender.Post<Response<EconomicApiResult<List<EconomicAccountInfo>>>>(request, "accounting", "economicIntegration", "getEconomicAccountInfos");
            }
            catch (Exception ex)
            {
                // The failure is logged here at warning level and then rethrown, so a caller that
                // logs it as well will record the same failure twice.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Economic Actors Create Info
        /// </summary>
        /// <param name="request">GetEconomicActorsCreateInfoRequest</param>
        public Task<Response<EconomicApiResult<EconomicActorsCreateInfo>>> GetEconomicActorsCreateInfoAsync(GetEconomicActorsCreateInfoRequest request)
        {
            // Unlike the list reads around it, this asks for a single EconomicActorsCreateInfo
            // inside the EconomicApiResult wrapper, so the caller gets one object, not a
            // collection.
            var response = _httpSender.PostAsync<Response<EconomicApiResult<EconomicActorsCreateInfo>>>(request, "accounting", "economicIntegration", "getEconomicActorsCreateInfo");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Economic Actors Create Info
        /// </summary>
        /// <param name="request">GetEconomicActorsCreateInfoRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EconomicApiResult<EconomicActorsCreateInfo>> GetEconomicActorsCreateInfo(GetEconomicActorsCreateInfoRequest request)
        {
            try
            {
                // Blocking twin of GetEconomicActorsCreateInfoAsync, with the same route and
                // payload type.
                return _httpSender.Post<Response<EconomicApiResult<EconomicActorsCreateInfo>>>(request, "accounting", "economicIntegration", "getEconomicActorsCreateInfo");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Economic Department Infos
        /// </summary>
        /// <param name="request">GetEconomicDepartmentInfosRequest</param>
        public Task<Response<EconomicApiResult<List<EconomicDepartmentalDistributionInfo>>>> GetEconomicDepartmentInfosAsync(GetEconomicDepartmentInfosRequest request)
        {
            // The operation name speaks of department infos, but the payload type is a list of
            // EconomicDepartmentalDistributionInfo. The type argument, not the name, decides what
            // the sender deserializes.
            var response = _httpSender.PostAsync<Response<EconomicApiResult<List<EconomicDepartmentalDistributionInfo>>>>(request, "accounting", "economicIntegration", "getEconomicDepartmentInfos");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Economic Department Infos
        /// </summary>
        /// <param name="request">GetEconomicDepartmentInfosRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EconomicApiResult<List<EconomicDepartmentalDistributionInfo>>> GetEconomicDepartmentInfos(GetEconomicDepartmentInfosRequest request)
        {
            try
            {
                // Route string and type argument mirror the async form above, so both forms return
                // the same list shape.
                return _httpSender.Post<Response<EconomicApiResult<List<EconomicDepartmentalDistributionInfo>>>>(request, "accounting", "economicIntegration", "getEconomicDepartmentInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Economic Integration Settings For Accounting Metadata Record
        /// </summary>
        /// <param name="request">GetEconomicIntegrationSettingsForAccountingMetadataRecordRequest</param>
        public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<EconomicIntegrationSettings>>> GetEconomicIntegrationSettingsForAccountingMetadataRecordAsync(GetEconomicIntegrationSettingsForAccountingMetadataRecordRequest request)
        {
            // This read uses the shared GetResult wrapper from the core result namespace, not
            // EconomicApiResult. Callers unpack it as GetResult<EconomicIntegrationSettings>
            // rather than the way they unpack the other reads of this class.
            var response = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<EconomicIntegrationSettings>>>(request, "accounting", "economicIntegration", "getEconomicIntegrationSettingsForAccountingMetadataRecord");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Economic Integration Settings For Accounting Metadata Record
        /// </summary>
        /// <param name="request">GetEconomicIntegrationSettingsForAccountingMetadataRecordRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<EconomicIntegrationSettings>> GetEconomicIntegrationSettingsForAccountingMetadataRecord(GetEconomicIntegrationSettingsForAccountingMetadataRecordRequest request)
        {
            try
            {
                // Blocking form of the settings lookup. A thrown exception is logged once here and
                // then passed on unchanged.
                return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<EconomicIntegrationSettings>>>(request, "accounting", "economicIntegration", "getEconomicIntegrationSettingsForAccountingMetadataRecord");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Economic Journal Infos
        /// </summary>
        /// <param name="request">GetEconomicJournalInfosRequest</param>
        public Task<Response<EconomicApiResult<List<EconomicJournalInfo>>>> GetEconomicJournalInfosAsync(GetEconomicJournalInfosRequest request)
        {
            // Returns the journal list wrapped in EconomicApiResult, following the same pattern as
            // the account, department and VAT account reads.
            var response = _httpSender.PostAsync<Response<EconomicApiResult<List<EconomicJournalInfo>>>>(request, "accounting", "economicIntegration", "getEconomicJournalInfos");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Economic Journal Infos
        /// </summary>
        /// <param name="request">GetEconomicJournalInfosRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EconomicApiResult<List<EconomicJournalInfo>>> GetEconomicJournalInfos(GetEconomicJournalInfosRequest request)
        {
            try
            {
                // Same route and payload as GetEconomicJournalInfosAsync; only the blocking call
                // and the warning on failure differ.
                return _httpSender.Post<Response<EconomicApiResult<List<EconomicJournalInfo>>>>(request, "accounting", "economicIntegration", "getEconomicJournalInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Economic VAT Account Infos
        /// </summary>
        /// <param name="request">GetEconomicVatAccountInfosRequest</param>
        public Task<Response<EconomicApiResult<List<EconomicVatAccountInfo>>>> GetEconomicVatAccountInfosAsync(GetEconomicVatAccountInfosRequest request)
        {
            // VAT account infos arrive as their own EconomicVatAccountInfo list, separate from the
            // general account list fetched by GetEconomicAccountInfos.
            var response = _httpSender.PostAsync<Response<EconomicApiResult<List<EconomicVatAccountInfo>>>>(request, "accounting", "economicIntegration", "getEconomicVatAccountInfos");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Economic VAT Account Infos
        /// </summary>
        /// <param name="request">GetEconomicVatAccountInfosRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EconomicApiResult<List<EconomicVatAccountInfo>>> GetEconomicVatAccountInfos(GetEconomicVatAccountInfosRequest request)
        {
            try
            {
                // Blocking VAT account read. Keep its route string identical to the async form
                // when renaming operations.
                return _httpSender.Post<Response<EconomicApiResult<List<EconomicVatAccountInfo>>>>(request, "accounting", "economicIntegration", "getEconomicVatAccountInfos");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update Economic Integration Seetings
        /// </summary>
        /// <param name="command">UpdateEconomicIntegrationSettingsCommand</param>
        public Task<Response<Unit>> UpdateEconomicIntegrationSettingsAsync(UpdateEconomicIntegrationSettingsCommand command)
        {
            // Unit is the payload type, so the reply carries no result value. Only the Response
            // wrapper itself, or an exception, tells the caller how the update went.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "economicIntegration", "updateEconomicIntegrationSettings");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Update Economic Integration Seetings
        /// </summary>
        /// <param name="command">UpdateEconomicIntegrationSettingsCommand</param>
        public Response<Unit> UpdateEconomicIntegrationSettings(UpdateEconomicIntegrationSettingsCommand command)
        {
            try
            {
                // The blocking update declares its return type with the short Response name,
                // unlike most methods here. Both spellings name the same type through the using
                // directive for the response namespace.
                return _httpSender.Post<Response<Unit>>(command, "accounting", "economicIntegration", "updateEconomicIntegrationSettings");
            }
            catch (Exception ex)
            {
                // Exceptions thrown by the sender are logged and rethrown. A Response that comes
                // back normally is returned without inspection, whatever it holds.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// EndOfYearApiServiceClient
    /// </summary>
    internal class EndOfYearApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IEndOfYearApiServiceAsyncClient>, IEndOfYearApiServiceAsyncClient, IEndOfYearApiServiceClient
    {
        /// <summary>
        /// Initialize a new EndOfYearApiServiceClient
        /// </summary>
        /// <param name="config">WebClientConfiguration</param>
        /// <param name="log">ILog Interface</param>
        /// <param name="httpSender">IHttpSender Interface</param>
        public EndOfYearApiServiceClient(WebClientConfiguration config, ILog<EndOfYearApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Get EndOfYearApiServiceAsyncClient
        /// </summary>
        public override IEndOfYearApiServiceAsyncClient Service
        {
            // Returns this object, as the other clients do. Here the base class is typed over
            // IEndOfYearApiServiceAsyncClient.
            get { return this; }
        }

        /// <summary>
        /// Get End Of Year Operation Entries Page
        /// </summary>
        /// <param name="request">GetEndOfYearOperationEntriesPageRequest</param>
        public Task<Response<GetEndOfYearOperationEntriesPageResult>> GetEndOfYearOperationEntriesPageAsync(GetEndOfYearOperationEntriesPageRequest request)
        {
            // Every route in this class uses "endOfYear" as its second string. The entries page
            // comes back as a GetEndOfYearOperationEntriesPageResult, and any paging values travel
            // inside the request object.
            var response = _httpSender.PostAsync<Response<GetEndOfYearOperationEntriesPageResult>>(request, "accounting", "endOfYear", "getEndOfYearOperationEntriesPage");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get End Of Year Operation Entries Page
        /// </summary>
        /// <param name="request">GetEndOfYearOperationEntriesPageRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<GetEndOfYearOperationEntriesPageResult> GetEndOfYearOperationEntriesPage(GetEndOfYearOperationEntriesPageRequest request)
        {
            try
            {
                // Blocking page read. The caller waits for the whole page to be deserialized
                // before the method returns.
                return _httpSender.Post<Response<GetEndOfYearOperationEntriesPageResult>>(request, "accounting", "endOfYear", "getEndOfYearOperationEntriesPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get End Of Year Operation Id By Financial Entry
        /// </summary>
        /// <param name="request">GetEndOfYearOperationIdByFinancialEntryRequest</param>
        public Task<Response<EndOfYearOperationReference>> GetEndOfYearOperationIdByFinancialEntryAsync(GetEndOfYearOperationIdByFinancialEntryRequest request)
        {
            // The operation name ends in Id, but the payload is an EndOfYearOperationReference,
            // not a bare number. Callers read what they need from that type.
            var response = _httpSender.PostAsync<Response<EndOfYearOperationReference>>(request, "accounting", "endOfYear", "getEndOfYearOperationIdByFinancialEntry");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get End Of Year Operation Id By Financial Entry
        /// </summary>
        /// <param name="request">GetEndOfYearOperationIdByFinancialEntryRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EndOfYearOperationReference> GetEndOfYearOperationIdByFinancialEntry(GetEndOfYearOperationIdByFinancialEntryRequest request)
        {
            try
            {
                // Same lookup as the async form: the financial entry details travel in the request
                // object, and the route string matches the async call.
                return _httpSender.Post<Response<EndOfYearOperationReference>>(request, "accounting", "endOfYear", "getEndOfYearOperationIdByFinancialEntry");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get End Of Year Operation Log
        /// </summary>
        /// <param name="request">GetEndOfYearOperationLogRequest</param>
        public Task<Response<EndOfYearOperationLog>> GetEndOfYearOperationLogAsync(GetEndOfYearOperationLogRequest request)
        {
            // Two routes return EndOfYearOperationLog. This one takes
            // GetEndOfYearOperationLogRequest; the next one takes a request keyed by financial
            // entry id. Both deserialize into the same type, so a change to that type affects
            // both.
            var response = _httpSender.PostAsync<Response<EndOfYearOperationLog>>(request, "accounting", "endOfYear", "getEndOfYearOperationLog");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get End Of Year Operation Log
        /// </summary>
        /// <param name="request">GetEndOfYearOperationLogRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EndOfYearOperationLog> GetEndOfYearOperationLog(GetEndOfYearOperationLogRequest request)
        {
            try
            {
                // Blocking log read. A failure is written as a warning and the original exception
                // is rethrown.
                return _httpSender.Post<Response<EndOfYearOperationLog>>(request, "accounting", "endOfYear", "getEndOfYearOperationLog");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get End Of Year Operation Log By Financial Entry Id
        /// </summary>
        /// <param name="request">GetEndOfYearOperationLogByFinancialEntryIdRequest</param>
        public Task<Response<EndOfYearOperationLog>> GetEndOfYearOperationLogByFinancialEntryIdAsync(GetEndOfYearOperationLogByFinancialEntryIdRequest request)
        {
            // Differs from GetEndOfYearOperationLogAsync only in its request type and third route
            // string. Choosing the wrong one sends the lookup to a different operation.
            var response = _httpSender.PostAsync<Response<EndOfYearOperationLog>>(request, "accounting", "endOfYear", "getEndOfYearOperationLogByFinancialEntryId");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get End Of Year Operation Log By Financial Entry Id
        /// </summary>
        /// <param name="request">GetEndOfYearOperationLogByFinancialEntryIdRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<EndOfYearOperationLog> GetEndOfYearOperationLogByFinancialEntryId(GetEndOfYearOperationLogByFinancialEntryIdRequest request)
        {
            try
            {
                // Blocking form of the financial-entry-id log lookup, with the route string kept
                // identical to the async call.
                return _httpSender.Post<Response<EndOfYearOperationLog>>(request, "accounting", "endOfYear", "getEndOfYearOperationLogByFinancialEntryId");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get End Of Year Operations Page
        /// </summary>
        /// <param name="request">GetEndOfYearOperationsPageRequest</param>
        public Task<Response<GetEndOfYearOperationsPageResult>> GetEndOfYearOperationsPageAsync(GetEndOfYearOperationsPageRequest request)
        {
            // Pages of operations, as opposed to the entries page above. It has its own result
            // type, GetEndOfYearOperationsPageResult.
            var response = _httpSender.PostAsync<Response<GetEndOfYearOperationsPageResult>>(request, "accounting", "endOfYear", "getEndOfYearOperationsPage");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get End Of Year Operations Page
        /// </summary>
        /// <param name="request">GetEndOfYearOperationsPageRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<GetEndOfYearOperationsPageResult> GetEndOfYearOperationsPage(GetEndOfYearOperationsPageRequest request)
        {
            try
            {
                // Blocking operations page read. It follows the same try, warn and rethrow pattern
                // as every blocking method in this file.
                return _httpSender.Post<Response<GetEndOfYearOperationsPageResult>>(request, "accounting", "endOfYear", "getEndOfYearOperationsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get End Of Year Requisition
        /// </summary>
        /// <param name="request">GetEndOfYearRequisitionRequest</param>
        public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PerformEndOfYearRequisition>>> GetEndOfYearRequisitionAsync(GetEndOfYearRequisitionRequest request)
        {
            // Returns the requisition inside the shared GetResult wrapper. Its type,
            // PerformEndOfYearRequisition, is the one this read returns before PerformEndOfYear is
            // called.
            var response = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PerformEndOfYearRequisition>>>(request, "accounting", "endOfYear", "getEndOfYearRequisition");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get End Of Year Requisition
        /// </summary>
        /// <param name="request">GetEndOfYearRequisitionRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PerformEndOfYearRequisition>> GetEndOfYearRequisition(GetEndOfYearRequisitionRequest request)
        {
            try
            {
                // Blocking requisition read, with the same GetResult payload as the async form.
                return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<PerformEndOfYearRequisition>>>(request, "accounting", "endOfYear", "getEndOfYearRequisition");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Perform End Of Year
        /// </summary>
        /// <param name="command">PerformEndOfYearCommand</param>
        public Task<Response<PerformEndOfYearResult>> PerformEndOfYearAsync(PerformEndOfYearCommand command)
        {
            // The only command in this class; the others are reads. This method adds no retry or
            // duplicate check of its own, so a caller that repeats it after a failure sends the
            // command again.
            var response = _httpSender.PostAsync<Response<PerformEndOfYearResult>>(command, "accounting", "endOfYear", "performEndOfYear");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Perform End Of Year
        /// </summary>
        /// <param name="command">PerformEndOfYearCommand</param>
        public Qualara.Core.Contract.Api.Response.Response<PerformEndOfYearResult> PerformEndOfYear(PerformEndOfYearCommand command)
        {
            try
            {
                // Blocking end-of-year command. If the sender throws after the request was sent,
                // this method still only logs and rethrows, and it reports nothing about what the
                // server did.
                return _httpSender.Post<Response<PerformEndOfYearResult>>(command, "accounting", "endOfYear", "performEndOfYear");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// ExchangeRateApiServiceClient
    /// </summary>
    internal class ExchangeRateApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IExchangeRateApiServiceAsyncClient>, IExchangeRateApiServiceAsyncClient, IExchangeRateApiServiceClient
    {
        /// <summary>
        /// Initialize a new ExchangeRateApiServiceClient
        /// </summary>
        /// <param name="config">WebClientConfiguration</param>
        /// <param name="log">ILog Interface</param>
        /// <param name="httpSender">IHttpSender Interface</param>
        public ExchangeRateApiServiceClient(WebClientConfiguration config, ILog<ExchangeRateApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Get ExchangeRateApiServiceAsyncClient
        /// </summary>
        public override IExchangeRateApiServiceAsyncClient Service
        {
            // Returns this object, typed by the base class as IExchangeRateApiServiceAsyncClient.
            get { return this; }
        }

        /// <summary>
        /// Create Exchange Rate
        /// </summary>
        /// <param name="command">CreateExchangeRateCommand</param>
        public Task<Response<int>> CreateExchangeRateAsync(CreateExchangeRateCommand command)
        {
            // The create reply carries an int payload, not a CreateResult as in the economic
            // integration settings create. Callers must read that int from the Response.
            var response = _httpSender.PostAsync<Response<int>>(command, "accounting", "exchangeRate", "createExchangeRate");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Create Exchange Rate
        /// </summary>
        /// <param name="command">CreateExchangeRateCommand</param>
        public Qualara.Core.Contract.Api.Response.Response<int> CreateExchangeRate(CreateExchangeRateCommand command)
        {
            try
            {
                // Blocking create. The route strings are "accounting", "exchangeRate" and
                // "createExchangeRate", as in the async form.
                return _httpSender.Post<Response<int>>(command, "accounting", "exchangeRate", "createExchangeRate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Delete Exchange Rate
        /// </summary>
        /// <param name="command">DeleteExchangeRateCommand</param>
        public Task<Response<Unit>> DeleteExchangeRateAsync(DeleteExchangeRateCommand command)
        {
            // Deletion is sent as a POST of the command object, not as an HTTP DELETE, and, like
            // the updates, returns Response<Unit>.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "exchangeRate", "deleteExchangeRate");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Delete Exchange Rate
        /// </summary>
        /// <param name="command">DeleteExchangeRateCommand</param>
        public Response<Unit> DeleteExchangeRate(DeleteExchangeRateCommand command)
        {
            try
            {
                // Blocking delete. A failure is logged and rethrown, and nothing is retried.
                return _httpSender.Post<Response<Unit>>(command, "accounting", "exchangeRate", "deleteExchangeRate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Exchange Rate
        /// </summary>
        /// <param name="request">GetExchangeRateRequest</param>
        public Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ExchangeRate>>> GetExchangeRateAsync(GetExchangeRateRequest request)
        {
            // A single exchange rate comes back inside the shared GetResult wrapper, the same
            // wrapper used for the settings and requisition reads.
            var response = _httpSender.PostAsync<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ExchangeRate>>>(request, "accounting", "exchangeRate", "getExchangeRate");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Exchange Rate
        /// </summary>
        /// <param name="request">GetExchangeRateRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ExchangeRate>> GetExchangeRate(GetExchangeRateRequest request)
        {
            try
            {
                // Blocking single-rate read, matching the async form's route and type.
                return _httpSender.Post<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<ExchangeRate>>>(request, "accounting", "exchangeRate", "getExchangeRate");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Exchange Rate Audit Logs Page
        /// </summary>
        /// <param name="request">GetExchangeRateAuditLogsPageRequest</param>
        public Task<Response<GetAuditLogPageResult>> GetExchangeRateAuditLogsPageAsync(GetExchangeRateAuditLogsPageRequest request)
        {
            // The audit page uses GetAuditLogPageResult from the audit contract namespace, a type
            // shared beyond exchange rates, instead of a result type of its own.
            var response = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "accounting", "exchangeRate", "getExchangeRateAuditLogsPage");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Exchange Rate Audit Logs Page
        /// </summary>
        /// <param name="request">GetExchangeRateAuditLogsPageRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<GetAuditLogPageResult> GetExchangeRateAuditLogsPage(GetExchangeRateAuditLogsPageRequest request)
        {
            try
            {
                // Blocking audit page read. Paging values, if any, travel in the request object.
                return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "accounting", "exchangeRate", "getExchangeRateAuditLogsPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Get Exchange Rate Page
        /// </summary>
        /// <param name="request">GetExchangeRatePageRequest</param>
        public Task<Response<ExchangeRatePagedResult>> GetExchangeRatePageAsync(GetExchangeRatePageRequest request)
        {
            // The rate list page has its own ExchangeRatePagedResult type, separate from the audit
            // page result above.
            var response = _httpSender.PostAsync<Response<ExchangeRatePagedResult>>(request, "accounting", "exchangeRate", "getExchangeRatePage");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Get Exchange Rate Page
        /// </summary>
        /// <param name="request">GetExchangeRatePageRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<ExchangeRatePagedResult> GetExchangeRatePage(GetExchangeRatePageRequest request)
        {
            try
            {
                // Blocking rate page read, with the same route and type as the async call.
                return _httpSender.Post<Response<ExchangeRatePagedResult>>(request, "accounting", "exchangeRate", "getExchangeRatePage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Check if Exchange Rate Exists
        /// </summary>
        /// <param name="request">IsExchangeRateExistsRequest</param>
        public Task<Response<bool>> IsExchangeRateExistsAsync(IsExchangeRateExistsRequest request)
        {
            // The existence check returns a bool inside Response, so callers must read the payload
            // rather than treat a normal reply as a yes.
            var response = _httpSender.PostAsync<Response<bool>>(request, "accounting", "exchangeRate", "isExchangeRateExists");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Check if Exchange Rate Exists
        /// </summary>
        /// <param name="request">IsExchangeRateExistsRequest</param>
        public Qualara.Core.Contract.Api.Response.Response<bool> IsExchangeRateExists(IsExchangeRateExistsRequest request)
        {
            try
            {
                // Blocking existence check. An exception means the call failed; it is not a false
                // answer.
                return _httpSender.Post<Response<bool>>(request, "accounting", "exchangeRate", "isExchangeRateExists");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update Exchange Rate
        /// </summary>
        /// <param name="command">UpdateExchangeRateCommand</param>
        public Task<Response<Unit>> UpdateExchangeRateAsync(UpdateExchangeRateCommand command)
        {
            // The update, like the delete, returns Response<Unit>, so the reply carries no new
            // values of the rate.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "exchangeRate", "updateExchangeRate");
            response.ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Update Exchange Rate
        /// </summary>
        /// <param name="command">UpdateExchangeRateCommand</param>
        public Response<Unit> UpdateExchangeRate(UpdateExchangeRateCommand command)
        {
            try
            {
                // Blocking update, posted to the same route as UpdateExchangeRateAsync.
                return _httpSender.Post<Response<Unit>>(command, "accounting", "exchangeRate", "updateExchangeRate");
            }
            catch (Exception ex)
            {
                // Warning text includes the full exception, as in every blocking method here.
                _log.Warn(ex.ToString());
                // Rethrows, so the caller receives the original exception with its stack trace.
                throw;
            }
        }
    }
}
