/*
 * Turns a monitoring event into the JSON line that gets logged. The event's values are copied,
 * then the current time, the service descriptor's name, version and URI are added, plus the
 * operation context's correlation id when the event has none. Serialization uses Json.NET's
 * defaults.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.DateAndTime;
using Qualara.Core.Operations;
using Qualara.Core.ServiceImpl;
using Newtonsoft.Json;

namespace Qualara.Core.Monitoring
{
    public class MonitoringLogPreprocessor
    {
        private readonly ServiceDescriptor _serviceDescriptor;
        private readonly IOperationContext _operationContext;
        private readonly ITimeService _timeService;

        public MonitoringLogPreprocessor(ServiceDescriptor serviceDescriptor, IOperationContext operationContext, ITimeService timeService)
        {
            _serviceDescriptor = serviceDescriptor;
            _operationContext = operationContext;
            _timeService = timeService;
        }

        public string PreprocessMonitoringEvent(MonitoringEvent monitoringEvent)
        {
            var valuesToLog = CombineWithDefaultMonitoredValues(monitoringEvent.Values);
            return SerializeMonitoringEvent(valuesToLog);
        }

        private string SerializeMonitoringEvent(IReadOnlyDictionary<string, object> monitoringEventValues) => JsonConvert.SerializeObject(monitoringEventValues);

        private IReadOnlyDictionary<string, object> CombineWithDefaultMonitoredValues(IReadOnlyDictionary<string, object> monitoringEventValues)
        {
            // Copies the values so the event's own dictionary is not changed.
            var valuesToLog = monitoringEventValues.ToDictionary(it => it.Key, it => it.Value);

            // Add throws if the event already has this key or any Service* key added below.
            valuesToLog.Add(MonitoringEventBuilder.Keys.DateTime, _timeService.GetNow());

            // A correlation id set on the builder wins. Otherwise the ambient context's id is
            // used, which is the empty string outside any operation scope.
            if(!valuesToLog.ContainsKey(MonitoringEventBuilder.Keys.CorrelationId))
            {
                valuesToLog.Add(MonitoringEventBuilder.Keys.CorrelationId, _operationContext.CorrelationId);
            }
            valuesToLog.Add(MonitoringEventBuilder.Keys.ServiceName, _serviceDescriptor.Name);
            valuesToLog.Add(MonitoringEventBuilder.Keys.ServiceVersion, _serviceDescriptor.Version);
            valuesToLog.Add(MonitoringEventBuilder.Keys.ServiceUri, _serviceDescriptor.Uri);

            return valuesToLog;
        }
    }
}
