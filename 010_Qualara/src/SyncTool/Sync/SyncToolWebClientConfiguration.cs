/*
 * Builds the web client configuration whose base address is the configured GatewayUrl, with its
 * {0} placeholder replaced by the target platform passed in.
 */
using Qualara.Core.Config;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.WebClient;
using System;
using System.Runtime.CompilerServices;

namespace Qualara.SyncTool.Sync
{
    public sealed class SyncToolWebClientConfiguration : WebClientConfiguration
    {
        public string TargetPlatform;

        public SyncToolWebClientConfiguration(string targetPlatform)
        {
            BaseAddress = KeyValueConfiguration.Instance.Dictionary.GetOrDefault("GatewayUrl", null)
                .Replace("{0}", targetPlatform);
        }
    }
}
