/*
 * Request with a required date and a required foreign currency id, both set in every object
 * initializer.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class GetExchangeRateForDateRequest : IRequest
    {
        public required DateTimeOffset Date { get; set; }
        public required int ForeignCurrencyId { get; set; }
    }
}
