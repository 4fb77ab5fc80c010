/*
 * Request for an exchange rate by a required ISO code string, with an optional date and an
 * optional reference currency code.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetExchangeRateByIsoCodeRequest : IRequest
{
    public required string IsoCode { get; set; }

    public Optional<DateTimeOffset> Date { get; set; }

    public Optional<string> ReferenceCurrencyIsoCode { get; set; }
}
