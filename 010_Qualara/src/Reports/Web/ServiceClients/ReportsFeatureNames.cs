/*
 * Builds the BasicReports FeatureName from "Reports" and nameof, which yields "BasicReports".
 */
namespace Qualara.Reports.Web.ServiceClients;

using Qualara.Core.Contract.Api.System;

public static class ReportsFeatureNames
{
    public static readonly FeatureName BasicReports = new FeatureName("Reports", nameof(BasicReports));
}
