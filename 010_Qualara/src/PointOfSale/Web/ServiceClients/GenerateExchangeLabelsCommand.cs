/*
 * Command asking for exchange labels under one agent profile; each entry in Models gives a label
 * kind and quantity, and the declared result is GenerateExchangeLabelsResult.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Requests;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class GenerateExchangeLabelsCommand : ICommandWithResult<GenerateExchangeLabelsResult>, IRequest
    {
        public required int AgentProfileId { get; set; }

        public required List<GenerateExchangeLabelsModel> Models { get; set; }
    }
}
