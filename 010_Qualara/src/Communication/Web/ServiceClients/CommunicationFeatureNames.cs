/*
 * Holds one shared FeatureName instance per communication channel or tool. All four use
 * "Communication" as the first argument and a dotted "Communication." name as the second, so they
 * group under one prefix.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Communication.Web.ServiceClients
{
    public static class CommunicationFeatureNames
    {
        public static readonly FeatureName Communication_EMail = new FeatureName("Communication", "Communication.EMail");
        public static readonly FeatureName Communication_Push = new FeatureName("Communication", "Communication.Push");
        public static readonly FeatureName Communication_Sms = new FeatureName("Communication", "Communication.Sms");
        public static readonly FeatureName Communication_TextSnippet = new FeatureName("Communication", "Communication.TextSnippet");
    }
}
