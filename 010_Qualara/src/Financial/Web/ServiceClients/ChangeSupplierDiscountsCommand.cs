/*
 * Applies a required list of IActorDiscountUpdate items to the required ActorId and declares Unit
 * as its result type.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients {
    public class ChangeSupplierDiscountsCommand : ICommandWithResult<Unit> {
        public required int ActorId { get; set; }

        public required IList<IActorDiscountUpdate> Updates { get; set; }
    }
}
