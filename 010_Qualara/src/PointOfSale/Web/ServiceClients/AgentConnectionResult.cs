/*
 * Result of an agent connection check: the status, machine name, terminal app name and version,
 * and the agent app states.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentConnectionResult
    {
        public List<KeyValuePair<string, string>> AgentAppStates { get; set; }
        public AgentConnectionStatus ConnectionStatus { get; set; }
        public String MachineName { get; set; }
        public string TerminalAppName { get; set; }
        public string TerminalAppVersion { get; set; }

        /// <summary>
        /// AgentAppStates starts as an empty list of string pairs, so it can be read without a null
        /// check.
        /// </summary>
        public AgentConnectionResult()
        {
            AgentAppStates = new List<KeyValuePair<string, string>>();
        }
    }
}
