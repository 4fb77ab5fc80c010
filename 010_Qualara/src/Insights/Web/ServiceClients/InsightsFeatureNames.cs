/*
 * Defines two shared feature names in the Insights area, one for the assistant and one for Power
 * BI.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.System;

namespace Qualara.Insights.Web.ServiceClients;

public static class InsightsFeatureNames
{
    public static readonly FeatureName Insights_Assistant = new FeatureName("Insights", "Insights.Assistant");
    public static readonly FeatureName Insights_PowerBi = new FeatureName("Insights", "Insights.PowerBi");
}
