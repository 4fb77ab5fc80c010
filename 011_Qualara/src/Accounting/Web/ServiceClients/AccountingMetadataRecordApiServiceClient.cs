/*
 * Wraps each accounting metadata record operation of a remote service as a pair of client methods,
 * one returning a task and one blocking, both built on the sender and log inherited from the web
 * client base class. Every method hands its request or command object to the sender with three
 * strings: "accounting", "accountingMetadataRecord" and an operation name that is the method name
 * in camel case without the Async suffix. The task-returning methods hand back the sender's task
 * unchanged. The blocking ones wrap the same call so that an exception is logged as a warning and
 * then rethrown. The class keeps no state beyond what its constructor passes to the base, so no
 * call depends on an earlier one.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

using CreateAccountingMetadataRecordCommand = Qualara.Accounting.Web.ServiceClients.CreateAccountingMetadataRecordCommand;
using UpdateAccountingMetadataRecordCommand = Qualara.Accounting.Web.ServiceClients.UpdateAccountingMetadataRecordCommand;
using CheckExportToEconomicTurnedOnRequest = Qualara.Accounting.Web.ServiceClients.CheckExportToEconomicTurnedOnRequest;
using CheckExportToEconomicTurnedOnResult = Qualara.Accounting.Web.ServiceClients.CheckExportToEconomicTurnedOnResult;
using GetAccountingMetadataRecordRequest = Qualara.Accounting.Web.ServiceClients.GetAccountingMetadataRecordRequest;
using GetAccountingMetadataRecordByOrganizationalUnitRequest = Qualara.Accounting.Web.ServiceClients.GetAccountingMetadataRecordByOrganizationalUnitRequest;
using GetAccountingMetadataRecordByOrganizationalUnitsRequest = Qualara.Accounting.Web.ServiceClients.GetAccountingMetadataRecordByOrganizationalUnitsRequest;
using GetAccountingMetadataRecordModelRequest = Qualara.Accounting.Web.ServiceClients.GetAccountingMetadataRecordModelRequest;
using GetAccountingMetadataRecordModelByOrganizationalUnitRequest = Qualara.Accounting.Web.ServiceClients.GetAccountingMetadataRecordModelByOrganizationalUnitRequest;
using GetAccountingMetadataRecordModelsRequest = Qualara.Accounting.Web.ServiceClients.GetAccountingMetadataRecordModelsRequest;
using GetAccessibleAccountingMetadataRecordsRequest = Qualara.Accounting.Web.ServiceClients.GetAccessibleAccountingMetadataRecordsRequest;
using GetAllAccountingMetadataRecordsRequest = Qualara.Accounting.Web.ServiceClients.GetAllAccountingMetadataRecordsRequest;
using GetAllAccountingMetadataRecordsWithAccountsRequest = Qualara.Accounting.Web.ServiceClients.GetAllAccountingMetadataRecordsWithAccountsRequest;
using GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest = Qualara.Accounting.Web.ServiceClients.GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest;
using GetAccountingTaxIdentifierRequest = Qualara.Accounting.Web.ServiceClients.GetAccountingTaxIdentifierRequest;
using IsAccountingMetadataRecordNameUniqueRequest = Qualara.Accounting.Web.ServiceClients.IsAccountingMetadataRecordNameUniqueRequest;
using AccountingMetadataRecordModel = Qualara.Accounting.Web.ServiceClients.AccountingMetadataRecordModel;
using AccountingMetadataRecord = Qualara.Accounting.Web.ServiceClients.AccountingMetadataRecord;
using AccountingMetadataRecordWithAccounts = Qualara.Accounting.Web.ServiceClients.AccountingMetadataRecordWithAccounts;
using AccountingTaxIdentifierResult = Qualara.Accounting.Web.ServiceClients.AccountingTaxIdentifierResult;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One instance serves both the asynchronous and the blocking client interfaces. The base class
    /// is generic over the async interface, and the Service property below meets that by returning
    /// this same object.
    /// </summary>
    internal class AccountingMetadataRecordApiServiceClient : WebClient<IAccountingMetadataRecordApiServiceAsyncClient>, IAccountingMetadataRecordApiServiceAsyncClient, IAccountingMetadataRecordApiServiceClient
    {
        /// <summary>
        /// Stores nothing itself: configuration, log and sender go straight to the base, which is
        /// where the _httpSender and _log used by every method below come from, so the sender
        /// passed here decides how each operation is actually carried out.
        /// </summary>
        public AccountingMetadataRecordApiServiceClient(WebClientConfiguration config, ILog<AccountingMetadataRecordApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }
        /// <summary>
        /// Hands out this very instance as the async interface, so anything reaching the client
        /// through Service gets the Async methods of this class, sharing its sender and log, rather
        /// than a separate object.
        /// </summary>
        public override IAccountingMetadataRecordApiServiceAsyncClient Service { get { return this; } }
        #region Methods
        
        /// <summary>
        /// Checks if export to economic is turned on for an organizational unit.
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<CheckExportToEconomicTurnedOnResult>> CheckExportToEconomicTurnedOnAsync(CheckExportToEconomicTurnedOnRequest request)
        {
            // The sender's task is returned without awaiting and without a try/catch, so a failure
            // surfaces only when the caller awaits it and nothing is logged here, unlike the
            // blocking CheckExportToEconomicTurnedOn below; an exception thrown by PostAsync
            // before it returns a task also goes straight to the caller.
            var task = _httpSender.PostAsync<Response<CheckExportToEconomicTurnedOnResult>>(request, "accounting", "accountingMetadataRecord", "checkExportToEconomicTurnedOn");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CheckExportToEconomicTurnedOnResult> CheckExportToEconomicTurnedOn(CheckExportToEconomicTurnedOnRequest request)
        {
            // The try covers only the sender call, and whatever Response the sender returns passes
            // back unchanged, so only an exception, not the content of the response, leads to the
            // warning below.
            try
            {
                return _httpSender.Post<Response<CheckExportToEconomicTurnedOnResult>>(request, "accounting", "accountingMetadataRecord", "checkExportToEconomicTurnedOn");
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message, stack trace and any inner
                // exceptions into one warning entry, so the detail stays in the log even if the
                // caller later swallows the exception.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace; writing
                // throw ex instead would restart the trace at this line and hide where the sender
                // failed.
                throw;
            }  
        }
                
        
        /// <summary>
        /// Creates a accounting metadata
        /// </summary>
        /// <param name="command">Command</param>
        public Task<Response<CreateResult>> CreateAccountingMetadataRecordAsync(CreateAccountingMetadataRecordCommand command)
        {
            // Commands take the same PostAsync path as requests; the response type is fixed only
            // by the type argument given to the sender, so this method never inspects the
            // CreateResult it returns.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "accounting", "accountingMetadataRecord", "createAccountingMetadataRecord");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreateAccountingMetadataRecord(CreateAccountingMetadataRecordCommand command)
        {
            try
            {
                // The operation name must stay identical to the one in
                // CreateAccountingMetadataRecordAsync; changing one string without the other would
                // make the blocking and task versions of the same interface operation call
                // different operations.
                return _httpSender.Post<Response<CreateResult>>(command, "accounting", "accountingMetadataRecord", "createAccountingMetadataRecord");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets all accessible accounting metadata records for a user.
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<IList<AccountingMetadataRecord>>> GetAccessibleAccountingMetadataRecordsAsync(GetAccessibleAccountingMetadataRecordsRequest request)
        {
            // The request is forwarded untouched, so which records come back for the user is
            // decided outside this class; the result is a plain IList inside Response, with no
            // GetResult wrapper.
            var task = _httpSender.PostAsync<Response<IList<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAccessibleAccountingMetadataRecords");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<AccountingMetadataRecord>> GetAccessibleAccountingMetadataRecords(GetAccessibleAccountingMetadataRecordsRequest request)
        {
            try
            {
                // Post returns the decoded Response directly rather than a task, so by the time
                // this line returns the whole exchange has finished on the calling thread.
                return _httpSender.Post<Response<IList<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAccessibleAccountingMetadataRecords");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets the accounting metadata by id
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<GetResult<AccountingMetadataRecord>>> GetAccountingMetadataRecordAsync(GetAccountingMetadataRecordRequest request)
        {
            // Single lookups come wrapped in GetResult<AccountingMetadataRecord>, whereas list
            // operations such as the one above use IList directly, so callers must unwrap the two
            // shapes differently.
            var task = _httpSender.PostAsync<Response<GetResult<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecord");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AccountingMetadataRecord>> GetAccountingMetadataRecord(GetAccountingMetadataRecordRequest request)
        {
            try
            {
                // Same operation name and response type as the async variant above; the two stay
                // in step only because both strings and type arguments are written out twice.
                return _httpSender.Post<Response<GetResult<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecord");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets accounting metadata by organizational unit.
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<GetResult<AccountingMetadataRecord>>> GetAccountingMetadataRecordByOrganizationalUnitAsync(GetAccountingMetadataRecordByOrganizationalUnitRequest request)
        {
            // Shares its response type with GetAccountingMetadataRecordAsync, so the by-id and
            // by-unit lookups differ only in the request type and the operation name.
            var task = _httpSender.PostAsync<Response<GetResult<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordByOrganizationalUnit");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AccountingMetadataRecord>> GetAccountingMetadataRecordByOrganizationalUnit(GetAccountingMetadataRecordByOrganizationalUnitRequest request)
        {
            try
            {
                // A failing call is logged once here and then rethrown, so a caller that also logs
                // will record the same exception a second time.
                return _httpSender.Post<Response<GetResult<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordByOrganizationalUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets assigned accounting metadata record by organizational units
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<IList<KeyedResult<int, AccountingMetadataRecord>>>> GetAccountingMetadataRecordByOrganizationalUnitsAsync(GetAccountingMetadataRecordByOrganizationalUnitsRequest request)
        {
            // The plural variant returns an IList of KeyedResult entries, each pairing an int key
            // with a record, rather than a plain list of records as the accessible and all-records
            // operations do.
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, AccountingMetadataRecord>>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordByOrganizationalUnits");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<KeyedResult<int, AccountingMetadataRecord>>> GetAccountingMetadataRecordByOrganizationalUnits(GetAccountingMetadataRecordByOrganizationalUnitsRequest request)
        {
            try
            {
                // The nested generic type here must match the async variant exactly; a mismatch
                // would make the two interface methods decode the same operation into different
                // shapes.
                return _httpSender.Post<Response<IList<KeyedResult<int, AccountingMetadataRecord>>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordByOrganizationalUnits");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets the accounting metadata model by id
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<GetResult<AccountingMetadataRecordModel>>> GetAccountingMetadataRecordModelAsync(GetAccountingMetadataRecordModelRequest request)
        {
            // Model lookups return AccountingMetadataRecordModel rather than
            // AccountingMetadataRecord, so the response shape differs from the record lookups even
            // though the wrapping GetResult is the same.
            var task = _httpSender.PostAsync<Response<GetResult<AccountingMetadataRecordModel>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordModel");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AccountingMetadataRecordModel>> GetAccountingMetadataRecordModel(GetAccountingMetadataRecordModelRequest request)
        {
            try
            {
                // Like every blocking method here, it logs at warning level before rethrowing, so
                // an error raised by this call appears in the log even when the caller recovers
                // from it.
                return _httpSender.Post<Response<GetResult<AccountingMetadataRecordModel>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordModel");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets the accounting metadata model with assigned organizational units and cost center accounts for the specified organizational unit id
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<GetResult<AccountingMetadataRecordModel>>> GetAccountingMetadataRecordModelByOrganizationalUnitAsync(GetAccountingMetadataRecordModelByOrganizationalUnitRequest request)
        {
            // Returns the same GetResult<AccountingMetadataRecordModel> shape as the by-id model
            // lookup; only the request type and the operation name tell the two apart.
            var task = _httpSender.PostAsync<Response<GetResult<AccountingMetadataRecordModel>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordModelByOrganizationalUnit");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<AccountingMetadataRecordModel>> GetAccountingMetadataRecordModelByOrganizationalUnit(GetAccountingMetadataRecordModelByOrganizationalUnitRequest request)
        {
            try
            {
                // The request object goes to the sender as given; this client adds no defaults and
                // checks no fields, so a null or incomplete request reaches the sender unchanged.
                return _httpSender.Post<Response<GetResult<AccountingMetadataRecordModel>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordModelByOrganizationalUnit");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets accounting metadata models by ids
        /// </summary>
        /// <param name="request">Request</param>
        public Task<ResponseList<KeyedResult<int, AccountingMetadataRecordModel>>> GetAccountingMetadataRecordModelsAsync(GetAccountingMetadataRecordModelsRequest request)
        {
            // This is the only operation whose result is a ResponseList rather than a Response, so
            // code written against the other methods' Response wrapper cannot be reused here
            // unchanged.
            var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, AccountingMetadataRecordModel>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordModels");
            task.ConfigureAwait(false);
            return task;
        }

        public ResponseList<KeyedResult<int, AccountingMetadataRecordModel>> GetAccountingMetadataRecordModels(GetAccountingMetadataRecordModelsRequest request)
        {
            try
            {
                // The ResponseList type argument must stay the same as in the async variant above,
                // or the blocking and task versions of this interface operation would decode
                // different shapes.
                return _httpSender.Post<ResponseList<KeyedResult<int, AccountingMetadataRecordModel>>>(request, "accounting", "accountingMetadataRecord", "getAccountingMetadataRecordModels");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets the accounting tax identifier based on the settings of the specified configuration and booking date
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<AccountingTaxIdentifierResult>> GetAccountingTaxIdentifierAsync(GetAccountingTaxIdentifierRequest request)
        {
            // Whatever the tax identifier depends on travels inside the request; this method
            // forwards it unchanged and returns the sender's
            // Response<AccountingTaxIdentifierResult> as is.
            var task = _httpSender.PostAsync<Response<AccountingTaxIdentifierResult>>(request, "accounting", "accountingMetadataRecord", "getAccountingTaxIdentifier");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<AccountingTaxIdentifierResult> GetAccountingTaxIdentifier(GetAccountingTaxIdentifierRequest request)
        {
            try
            {
                // An exception from the sender is written to the warning log and then passed on,
                // so this method never returns a value made up by the client itself.
                return _httpSender.Post<Response<AccountingTaxIdentifierResult>>(request, "accounting", "accountingMetadataRecord", "getAccountingTaxIdentifier");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets all accounting metadata records
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<IList<AccountingMetadataRecord>>> GetAllAccountingMetadataRecordsAsync(GetAllAccountingMetadataRecordsRequest request)
        {
            // Same response shape as GetAccessibleAccountingMetadataRecordsAsync; the two differ
            // only in the request type and the operation name, so a caller cannot tell their
            // results apart by type.
            var task = _httpSender.PostAsync<Response<IList<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAllAccountingMetadataRecords");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<AccountingMetadataRecord>> GetAllAccountingMetadataRecords(GetAllAccountingMetadataRecordsRequest request)
        {
            try
            {
                // Post blocks until the whole list is available; there is no paging in this
                // client, so the caller receives everything the sender decodes in one Response.
                return _httpSender.Post<Response<IList<AccountingMetadataRecord>>>(request, "accounting", "accountingMetadataRecord", "getAllAccountingMetadataRecords");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets all accounting metadata records with accounts
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<IList<AccountingMetadataRecordWithAccounts>>> GetAllAccountingMetadataRecordsWithAccountsAsync(GetAllAccountingMetadataRecordsWithAccountsRequest request)
        {
            // The element type is AccountingMetadataRecordWithAccounts, so each list item differs
            // from the plain AccountingMetadataRecord items of the all-records call above.
            var task = _httpSender.PostAsync<Response<IList<AccountingMetadataRecordWithAccounts>>>(request, "accounting", "accountingMetadataRecord", "getAllAccountingMetadataRecordsWithAccounts");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<AccountingMetadataRecordWithAccounts>> GetAllAccountingMetadataRecordsWithAccounts(GetAllAccountingMetadataRecordsWithAccountsRequest request)
        {
            try
            {
                // The type argument here must name the WithAccounts element type as in the async
                // variant above, or the two versions of the operation would decode to different
                // list items.
                return _httpSender.Post<Response<IList<AccountingMetadataRecordWithAccounts>>>(request, "accounting", "accountingMetadataRecord", "getAllAccountingMetadataRecordsWithAccounts");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Gets organizational units with the same accounting metadata record as the specified organizational unit
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<IList<int>>> GetOrganizationalUnitsWithSameAccountingMetadataRecordAsync(GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest request)
        {
            // The result is a bare IList of int values inside Response, with no record data
            // attached to each entry.
            var task = _httpSender.PostAsync<Response<IList<int>>>(request, "accounting", "accountingMetadataRecord", "getOrganizationalUnitsWithSameAccountingMetadataRecord");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<int>> GetOrganizationalUnitsWithSameAccountingMetadataRecord(GetOrganizationalUnitsWithSameAccountingMetadataRecordRequest request)
        {
            try
            {
                // On failure the warning entry comes first and the rethrow second, so the log line
                // is written before the exception leaves this method.
                return _httpSender.Post<Response<IList<int>>>(request, "accounting", "accountingMetadataRecord", "getOrganizationalUnitsWithSameAccountingMetadataRecord");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Checks if accounting metadata name is unique.
        /// </summary>
        /// <param name="request">Request</param>
        public Task<Response<bool>> IsAccountingMetadataRecordNameUniqueAsync(IsAccountingMetadataRecordNameUniqueRequest request)
        {
            // The uniqueness answer arrives as Response<bool>; this client does no checking of its
            // own and only passes on what the sender returns.
            var task = _httpSender.PostAsync<Response<bool>>(request, "accounting", "accountingMetadataRecord", "isAccountingMetadataRecordNameUnique");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsAccountingMetadataRecordNameUnique(IsAccountingMetadataRecordNameUniqueRequest request)
        {
            try
            {
                // The bool comes back wrapped, so a caller must read it out of the Response rather
                // than use the return value as a condition directly.
                return _httpSender.Post<Response<bool>>(request, "accounting", "accountingMetadataRecord", "isAccountingMetadataRecordNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }  
        }
                
        
        /// <summary>
        /// Updates an accounting metadata
        /// </summary>
        /// <param name="command">Command</param>
        public Task<Response<Unit>> UpdateAccountingMetadataRecordAsync(UpdateAccountingMetadataRecordCommand command)
        {
            // Update returns Response<Unit>, which carries no payload, unlike create, which
            // returns a CreateResult.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "accountingMetadataRecord", "updateAccountingMetadataRecord");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateAccountingMetadataRecord(UpdateAccountingMetadataRecordCommand command)
        {
            try
            {
                // The command is posted as given, and Response<Unit> is the sender's typed result;
                // nothing in this method checks it before returning.
                return _httpSender.Post<Response<Unit>>(command, "accounting", "accountingMetadataRecord", "updateAccountingMetadataRecord");
            }
            catch (Exception ex)
            {
                // Logging before the rethrow keeps the exception text in the log even when a
                // caller of UpdateAccountingMetadataRecord catches and discards it.
                _log.Warn(ex.ToString());
                throw;
            }  
        }
        #endregion
    }
}
