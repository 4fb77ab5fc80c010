/*
 * Runs a handler's startup routine once, the first time a ServiceIsOnline event reports that the
 * listener's own service and every service the handler requires are online. The base listener
 * checks a run flag, then the online set, then takes a lock and rechecks the flag, so concurrent
 * events cannot run the routine twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.EventBus;

namespace Qualara.Core.ServiceImpl.Events
{
    public abstract class ServiceIsOnlineEventHandler : IServiceIsOnlineEventHandler
    {
        public abstract void OnEvent();

        /// <summary>
        /// The default is no extra services, so only the listener's own service has to be online.
        /// </summary>
        public virtual IReadOnlyList<string> RequiredServiceNames => Array.Empty<string>();
    }
    
    public sealed class ServiceIsOnlineEventListener<TEventHandler> : ServiceIsOnlineEventListenerBase<TEventHandler>
        where TEventHandler : IServiceIsOnlineEventHandler
    {
        public ServiceIsOnlineEventListener(ServiceDescriptor serviceDescriptor, TEventHandler eventHandler) : base(serviceDescriptor, eventHandler)
        {
        }

        public override void OnEventRoutine() => _eventHandler.OnEvent();
    }

    
    public abstract class ServiceIsOnlineEventListenerBase<TEventHandler> : BaseEventListener<ServiceIsOnline>
        where TEventHandler : IServiceIsOnlineEventHandler

    {
        private readonly ServiceDescriptor _serviceDescriptor;
        protected readonly TEventHandler _eventHandler;
        private bool _hasRun;
        
        protected ServiceIsOnlineEventListenerBase(ServiceDescriptor serviceDescriptor, TEventHandler eventHandler)
        {
            _serviceDescriptor = serviceDescriptor;
            _eventHandler = eventHandler;
        }

        public abstract void OnEventRoutine();

        private readonly object _lockObj = new object();

        public override void OnEvent(ServiceIsOnline eventInfo) {
            if (_hasRun) {
                return;
            }
            
            // The own service name is always appended: for example, a handler requiring [Catalogs]
            // on service Pos waits until both Catalogs and Pos are online.
            var allRequiredServices = _eventHandler.RequiredServiceNames.Concat(new[] { _serviceDescriptor.Name }).ToArray();
            if (!eventInfo.AllOnline(allRequiredServices)) {
                return;
            }
            
            lock (_lockObj) {
                if (_hasRun) {
                    return;
                }
                
                try {
                    OnEventRoutine();
                }
                finally {
                    // The flag is set in finally, so a routine that throws is not retried on later
                    // events.
                    _hasRun = true;
                }
            }
        }
    }
}
