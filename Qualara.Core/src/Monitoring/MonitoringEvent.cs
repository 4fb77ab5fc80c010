/*
 * A snapshot of one monitoring event's key/value pairs; the internal constructor keeps creation
 * inside this assembly, through the builder.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Core.Monitoring
{
    public class MonitoringEvent
    {
        internal MonitoringEvent(IReadOnlyDictionary<string, object> values)
        {
            Values = values;
        }

        public IReadOnlyDictionary<string,object> Values { get; }
    }
}
