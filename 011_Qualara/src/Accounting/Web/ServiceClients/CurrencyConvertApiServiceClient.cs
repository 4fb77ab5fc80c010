/*
 * Gives callers five currency operations on the remote accounting service: the exchange rate by
 * ISO code, the exchange rate for a date, a money amount converted to the default currency or to a
 * foreign one, and a check whether conversion is possible. Each operation has a task-returning
 * method and a blocking one. Each pair posts its request through the injected IHttpSender with
 * "accounting", "currencyConvert" and that operation's own name. The class declares no fields of
 * its own, so the calls need no set order.
 */
using System;
using System.Threading.Tasks;
using System.Text.Json;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
	internal class CurrencyConvertApiServiceClient : WebClient<ICurrencyConvertApiServiceAsyncClient>, ICurrencyConvertApiServiceAsyncClient, ICurrencyConvertApiServiceClient
	{
		public CurrencyConvertApiServiceClient(WebClientConfiguration config, ILog<CurrencyConvertApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
			// no methods to initialize
		}

		/// <summary>
		/// Returning this makes the client instance the async interface that the base class is
		/// typed over.
		/// </summary>
		public override ICurrencyConvertApiServiceAsyncClient Service => this;

		public Task<Response<GetExchangeRateByIsoCodeResult>> GetExchangeRateByIsoCodeAsync(GetExchangeRateByIsoCodeRequest request)
		{
			// The sender's task is returned without being awaited here, so any failure reaches the
			// caller without being logged, unlike in the blocking methods.
			var result = _httpSender.PostAsync<Response<GetExchangeRateByIsoCodeResult>>(request, "accounting", "currencyConvert", "getExchangeRateByIsoCode");
			result.ConfigureAwait(false);

			return result;
		}

		public Response<GetExchangeRateByIsoCodeResult> GetExchangeRateByIsoCode(GetExchangeRateByIsoCodeRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetExchangeRateByIsoCodeResult>>(request, "accounting", "currencyConvert", "getExchangeRateByIsoCode");
			}
			catch (Exception ex)
			{
				// ex.ToString() puts the exception type, message and stack trace into the warning.
				// The bare throw then rethrows the same exception with its stack intact.
				_log.Warn(ex.ToString());
				throw;
			}
		}
		/// <summary>
		/// The payload is a GetResult wrapping ExchangeRate, not a dedicated result type like the
		/// one the ISO-code lookup returns.
		/// </summary>
		public Task<Response<GetResult<ExchangeRate>>> GetExchangeRateForDateAsync(GetExchangeRateForDateRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<ExchangeRate>>>(request, "accounting", "currencyConvert", "getExchangeRateForDate");
			result.ConfigureAwait(false);

			return result;
		}

		public Response<GetResult<ExchangeRate>> GetExchangeRateForDate(GetExchangeRateForDateRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ExchangeRate>>>(request, "accounting", "currencyConvert", "getExchangeRateForDate");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
		/// <summary>
		/// The default-currency and foreign-currency conversions both return
		/// ConvertMoneyAmountResult; they differ only in request type and operation name.
		/// </summary>
		public Task<Response<ConvertMoneyAmountResult>> GetMoneyAmountConvertedToDefaultCurrencyAsync(GetMoneyAmountConvertedToDefaultCurrencyRequest request)
		{
			var result = _httpSender.PostAsync<Response<ConvertMoneyAmountResult>>(request, "accounting", "currencyConvert", "getMoneyAmountConvertedToDefaultCurrency");
			result.ConfigureAwait(false);

			return result;
		}

		public Response<ConvertMoneyAmountResult> GetMoneyAmountConvertedToDefaultCurrency(GetMoneyAmountConvertedToDefaultCurrencyRequest request)
		{
			try
			{
				return _httpSender.Post<Response<ConvertMoneyAmountResult>>(request, "accounting", "currencyConvert", "getMoneyAmountConvertedToDefaultCurrency");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
		public Task<Response<ConvertMoneyAmountResult>> GetMoneyAmountConvertedToForeignCurrencyAsync(GetMoneyAmountConvertedToForeignCurrencyRequest request)
		{
			var result = _httpSender.PostAsync<Response<ConvertMoneyAmountResult>>(request, "accounting", "currencyConvert", "getMoneyAmountConvertedToForeignCurrency");
			result.ConfigureAwait(false);

			return result;
		}

		public Response<ConvertMoneyAmountResult> GetMoneyAmountConvertedToForeignCurrency(GetMoneyAmountConvertedToForeignCurrencyRequest request)
		{
			try
			{
				return _httpSender.Post<Response<ConvertMoneyAmountResult>>(request, "accounting", "currencyConvert", "getMoneyAmountConvertedToForeignCurrency");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
		/// <summary>
		/// The payload is IsConvertMoneyAmountPossibleResultCode, not an amount, so callers must
		/// read that code before asking for a conversion.
		/// </summary>
		public Task<Response<IsConvertMoneyAmountPossibleResultCode>> IsConvertMoneyAmountPossibleAsync(IsConvertMoneyAmountPossibleRequest request)
		{
			var result = _httpSender.PostAsync<Response<IsConvertMoneyAmountPossibleResultCode>>(request, "accounting", "currencyConvert", "isConvertMoneyAmountPossible");
			result.ConfigureAwait(false);

			return result;
		}

		public Response<IsConvertMoneyAmountPossibleResultCode> IsConvertMoneyAmountPossible(IsConvertMoneyAmountPossibleRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IsConvertMoneyAmountPossibleResultCode>>(request, "accounting", "currencyConvert", "isConvertMoneyAmountPossible");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
