/*
 * Base for commands that carry an ordered list of ids and return Unit. Validation is left entirely
 * to OrderGuard.CheckOrderedIds.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Batching;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Guards;

namespace Qualara.Core.Contract.Commands
{
    public abstract class BaseOrderCommand<TService> : Command<TService, Unit>
    {
        /// <summary>
        /// Because it is required and init-only, callers must set it when the object is created and
        /// cannot replace it afterwards.
        /// </summary>
        public required IReadOnlyList<int> OrderedIds { get; init; }

        public override void Validate()
        {
            OrderGuard.CheckOrderedIds(OrderedIds);
        }
    }
}
