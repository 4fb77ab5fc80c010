/*
 * Setting names for an action that works on a capacity through Azure, each built with nameof. The
 * class is internal, so only its own assembly can refer to these names.
 */
#nullable enable
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.FabricCapacityAction
{
    internal static class FabricCapacitySettingNames
    {
        public const string AzureTenantId = nameof(AzureTenantId);
        public const string AzureClientId = nameof(AzureClientId);
        public const string AzureClientSecret = nameof(AzureClientSecret);
        public const string SubscriptionId = nameof(SubscriptionId);
        public const string ResourceGroup = nameof(ResourceGroup);
        public const string CapacityName = nameof(CapacityName);
        public const string Operation = nameof(Operation);
        /// <summary>
        /// OpenFrom and OpenTo name the two ends of one window, and ResumeTimeoutSeconds is a count
        /// of seconds per its name.
        /// </summary>
        public const string OpenFrom = nameof(OpenFrom);
        public const string OpenTo = nameof(OpenTo);
        public const string ResumeTimeoutSeconds = nameof(ResumeTimeoutSeconds);
    }
}
