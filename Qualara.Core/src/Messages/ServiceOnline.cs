/*
 * Message carrying a service name together with a list of online service names.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Service.Messaging;

namespace Qualara.Core.Messages
{
    public class ServiceOnline : Message
    {
        public string Name { get; set; }
        public IReadOnlyList<string> OnlineServices { get; set; }
    }
}
