/*
 * Command request aimed at one exchange label by its required Id, with an activation date that
 * callers may omit; its declared result is Unit.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class FillExchangeLabelCommand : IRequest, ICommandWithResult<Unit>
    {
        public Optional<DateTimeOffset> ActivationDate { get; set; }

        public required int ExchangeLabelId { get; set; }
    }
}
