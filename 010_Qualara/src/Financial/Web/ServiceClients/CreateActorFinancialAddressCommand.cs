/*
 * Command to create a financial address for an actor, returning an int. The actor id, first
 * address line and postal code are required; the second line, country and postal district may be
 * left out.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateActorFinancialAddressCommand :  ICommandWithResult<int>
    {
        public required int ActorId { get; set; }

        public required string AddressLine1 { get; set; }

        public Optional<string> AddressLine2 { get; set; }

        public Optional<string> Country { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add model updates without creating it first.
        /// </summary>
        public List<IModelUpdateContract<ActorFinancialAddress>> ModelUpdates { get; set; } = new List<IModelUpdateContract<ActorFinancialAddress>>();

        public required string PostalCode { get; set; }

        public Optional<string> PostalDistrict { get; set; }
    }
}
