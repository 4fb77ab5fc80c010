/*
 * Command to subscribe an actor to a subscription, returning a CreateCustomerSubscriptionResult.
 * The actor and subscription ids are required, and model updates start as an empty list.
 */
using System;
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateCustomerSubscriptionCommand :  ICommandWithResult<CreateCustomerSubscriptionResult>
    {
        public required int ActorId { get; set; }

        public List<IModelUpdateContract<CustomerSubscription>> ModelUpdates { get; set; } = new List<IModelUpdateContract<CustomerSubscription>>();

        /// <summary>
        /// Must be assigned, but null is accepted as the start time.
        /// </summary>
        public required DateTime? StartAt { get; set; }

        public required int SubscriptionId { get; set; }
    }
}
