/*
 * Holds runtime-switchable diagnostic settings: whether requests are logged and, when response
 * logging is on, its body length limit. The fields are volatile, so a toggle made on one thread
 * becomes visible to readers on other threads.
 */
using Qualara.Core.ServiceImpl;

namespace Qualara.Core.Diagnostic
{
    public class DiagnosticState : IDiagnosticState
    {
        public DiagnosticState(ServiceDescriptor serviceDescriptor)
        {
            /*Turn on request logging for all services except gateway service.
             */
            if (serviceDescriptor.Name != "Gateway")
                TurnRequestLoggingOn();
        }

        private volatile bool _isRequestLoggingOn;
        private volatile ResponseBodyLogDetails _responseBodyLogDetails;

        public void TurnRequestLoggingOn()
        {
            _isRequestLoggingOn = true;
        }

        public void TurnRequestLoggingOff()
        {
            _isRequestLoggingOn = false;
        }

        public bool IsRequestLoggingOn => _isRequestLoggingOn;

        /// <summary>
        /// Each call replaces the whole details object instead of mutating the existing one.
        /// </summary>
        public void TurnResponseLoggingOn(int? maxBodyLength) => _responseBodyLogDetails = new ResponseBodyLogDetails(maxBodyLength); 
        
        /// <summary>
        /// A null ResponseBodyLogDetails means response logging is off.
        /// </summary>
        public void TurnResponseLoggingOff() => _responseBodyLogDetails = null;

        public ResponseBodyLogDetails ResponseBodyLogDetails => _responseBodyLogDetails;
    }
}
