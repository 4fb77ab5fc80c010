/*
 * Declares the Ai_Basic feature name from the strings "Ai" and "Ai.Basic".
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Ai.Web.ServiceClients;

public static class AiFeatureNames
{
    public static readonly FeatureName Ai_Basic = new("Ai", "Ai.Basic");
}
