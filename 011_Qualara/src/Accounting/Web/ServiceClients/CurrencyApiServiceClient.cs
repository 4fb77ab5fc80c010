/*
 * Exposes the currency operations of the accounting service as remote calls, each in a synchronous
 * and an asynchronous variant. Every method hands its command or request object to the inherited
 * HTTP sender as a POST, with the route segments "accounting", "currency" and an operation name.
 * The operation name is the method name with a lower-case first letter and without "Async", so
 * both variants of a pair reach the same endpoint. Reads and checks go out as POST as well as the
 * changes do. The two variants differ only in error handling: synchronous calls log a warning and
 * rethrow, asynchronous calls leave the returned task untouched.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Implements both the async and the sync client interfaces on one object, so one instance can be
/// handed out under either contract.
/// </summary>
internal class CurrencyApiServiceClient : WebClient<ICurrencyApiServiceAsyncClient>, ICurrencyApiServiceAsyncClient, ICurrencyApiServiceClient
{
    /// <summary>
    /// Hands all three dependencies to the base class, which provides the _httpSender and _log
    /// fields that every method here uses.
    /// </summary>
    public CurrencyApiServiceClient(WebClientConfiguration config, ILog<CurrencyApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// The base class asks for the async service contract, and this object satisfies it by
    /// returning itself rather than a separate wrapper.
    /// </summary>
    public override ICurrencyApiServiceAsyncClient Service => this;

    /// <summary>
    /// Returns the sender's task directly without awaiting it, so any failure reaches the caller
    /// when it awaits and is not logged by this class.
    /// </summary>
    public Task<Response<Unit>> ChangeDefaultCurrencyAsync(ChangeDefaultCurrencyCommand command)
    {
        var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "currency", "changeDefaultCurrency");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// The catch is only there to record the failure: ex.ToString() logs the type, message and
    /// stack trace, and the bare throw rethrows the same exception with its original stack intact.
    /// </summary>
    public Response<Unit> ChangeDefaultCurrency(ChangeDefaultCurrencyCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "accounting", "currency", "changeDefaultCurrency");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The route segment must match the one in CreateCurrency, since the two are meant to reach the
    /// same operation.
    /// </summary>
    public Task<Response<int>> CreateCurrencyAsync(CreateCurrencyCommand command)
    {
        var response = _httpSender.PostAsync<Response<int>>(command, "accounting", "currency", "createCurrency");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// The result is an int carried in a Response, read from whatever the createCurrency endpoint
    /// returns.
    /// </summary>
    public Response<int> CreateCurrency(CreateCurrencyCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(command, "accounting", "currency", "createCurrency");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The result arrives as a DeleteResultCode inside the Response, not as an exception, so
    /// callers have to inspect it to learn the outcome.
    /// </summary>
    public Task<Response<DeleteResultCode>> DeleteCurrencyAsync(DeleteCurrencyCommand command)
    {
        var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "currency", "deleteCurrency");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<DeleteResultCode> DeleteCurrency(DeleteCurrencyCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(command, "accounting", "currency", "deleteCurrency");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// This is the only operation that returns a ResponseList, whose items pair an int key with a
    /// Currency.
    /// </summary>
    public Task<ResponseList<KeyedResult<int, Currency>>> GetCurrenciesAsync(GetCurrenciesRequest request)
    {
        var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, Currency>>>(request, "accounting", "currency", "getCurrencies");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// Because the failure is rethrown after logging, a caller that also logs will record the same
    /// failure twice.
    /// </summary>
    public ResponseList<KeyedResult<int, Currency>> GetCurrencies(GetCurrenciesRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, Currency>>>(request, "accounting", "currency", "getCurrencies");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// GetCurrency, GetCurrencyByIsoCode, GetCurrencyBySystemName and GetDefaultCurrency all return
    /// Response&lt;GetResult&lt;Currency&gt;&gt; and differ only in the request type and the route
    /// segment.
    /// </summary>
    public Task<Response<GetResult<Currency>>> GetCurrencyAsync(GetCurrencyRequest request)
    {
        var response = _httpSender.PostAsync<Response<GetResult<Currency>>>(request, "accounting", "currency", "getCurrency");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<GetResult<Currency>> GetCurrency(GetCurrencyRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<Currency>>>(request, "accounting", "currency", "getCurrency");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The lookup key travels inside the request body, not in the route, because the route is fixed
    /// to three literal segments.
    /// </summary>
    public Task<Response<GetResult<Currency>>> GetCurrencyByIsoCodeAsync(GetCurrencyByIsoCodeRequest request)
    {
        var response = _httpSender.PostAsync<Response<GetResult<Currency>>>(request, "accounting", "currency", "getCurrencyByIsoCode");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<GetResult<Currency>> GetCurrencyByIsoCode(GetCurrencyByIsoCodeRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<Currency>>>(request, "accounting", "currency", "getCurrencyByIsoCode");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The async variant has no try block, so an exception thrown before the task is created
    /// reaches the caller directly.
    /// </summary>
    public Task<Response<GetResult<Currency>>> GetCurrencyBySystemNameAsync(GetCurrencyBySystemNameRequest request)
    {
        var response = _httpSender.PostAsync<Response<GetResult<Currency>>>(request, "accounting", "currency", "getCurrencyBySystemName");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<GetResult<Currency>> GetCurrencyBySystemName(GetCurrencyBySystemNameRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<Currency>>>(request, "accounting", "currency", "getCurrencyBySystemName");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The paging parameters travel in the request object, and the result type is
    /// CurrencyPageResult inside a Response.
    /// </summary>
    public Task<Response<CurrencyPageResult>> GetCurrencyPageAsync(GetCurrencyPageRequest request)
    {
        var response = _httpSender.PostAsync<Response<CurrencyPageResult>>(request, "accounting", "currency", "getCurrencyPage");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<CurrencyPageResult> GetCurrencyPage(GetCurrencyPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<CurrencyPageResult>>(request, "accounting", "currency", "getCurrencyPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// A GetDefaultCurrencyRequest is still sent, even for this fixed lookup, because every
    /// operation posts a body.
    /// </summary>
    public Task<Response<GetResult<Currency>>> GetDefaultCurrencyAsync(GetDefaultCurrencyRequest request)
    {
        var response = _httpSender.PostAsync<Response<GetResult<Currency>>>(request, "accounting", "currency", "getDefaultCurrency");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<GetResult<Currency>> GetDefaultCurrency(GetDefaultCurrencyRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<Currency>>>(request, "accounting", "currency", "getDefaultCurrency");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The uniqueness answer is a bool wrapped in a Response, and it comes from the endpoint rather
    /// than from any check in this class.
    /// </summary>
    public Task<Response<bool>> IsCurrencyIsoCodeUniqueAsync(IsCurrencyIsoCodeUniqueRequest request)
    {
        var response = _httpSender.PostAsync<Response<bool>>(request, "accounting", "currency", "isCurrencyIsoCodeUnique");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<bool> IsCurrencyIsoCodeUnique(IsCurrencyIsoCodeUniqueRequest request)
    {
        try
        {
            return _httpSender.Post<Response<bool>>(request, "accounting", "currency", "isCurrencyIsoCodeUnique");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Pairs with IsCurrencySystemNameUnique below, which posts to the same
    /// isCurrencySystemNameUnique segment.
    /// </summary>
    public Task<Response<bool>> IsCurrencySystemNameUniqueAsync(IsCurrencySystemNameUniqueRequest request)
    {
        var response = _httpSender.PostAsync<Response<bool>>(request, "accounting", "currency", "isCurrencySystemNameUnique");
        response.ConfigureAwait(false);
        return response;
    }

    public Response<bool> IsCurrencySystemNameUnique(IsCurrencySystemNameUniqueRequest request)
    {
        try
        {
            return _httpSender.Post<Response<bool>>(request, "accounting", "currency", "isCurrencySystemNameUnique");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Like ChangeDefaultCurrency, this command returns Response&lt;Unit&gt;, which carries no
    /// value beyond the response itself.
    /// </summary>
    public Task<Response<Unit>> UpdateCurrencyAsync(UpdateCurrencyCommand command)
    {
        var response = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "currency", "updateCurrency");
        response.ConfigureAwait(false);
        return response;
    }

    /// <summary>
    /// Any new operation added to the class would follow the same pattern: a matching route
    /// segment, Post for the sync variant inside this log-and-rethrow block, and PostAsync for the
    /// async one.
    /// </summary>
    public Response<Unit> UpdateCurrency(UpdateCurrencyCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "accounting", "currency", "updateCurrency");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
