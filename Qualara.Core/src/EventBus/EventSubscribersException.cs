/*
 * Bundles every exception thrown by listeners during one RaiseAll, so callers see all failures,
 * not just the first.
 */
using System;
using System.Collections.Generic;

namespace Qualara.Core.EventBus
{
    internal class EventSubscribersException : AggregateException
    {
        public EventSubscribersException(IEnumerable<Exception> exceptions)
            : base("One or more errors occurred while processing event subscribers", exceptions)
        {

        }
    }
}
