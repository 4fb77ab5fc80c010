/*
 * Holds the feature names used by the Scheduling area as shared read-only instances, both created
 * with the group "Scheduling".
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Scheduling.Web.ServiceClients;

public static class SchedulingFeatureNames
{
    /// <summary>
    /// nameof makes the second value the string "BasicScheduling", while the tasks feature uses an
    /// explicit dotted name.
    /// </summary>
    public static readonly FeatureName BasicScheduling = new("Scheduling", nameof(BasicScheduling));
    public static readonly FeatureName Scheduling_Tasks = new("Scheduling", "Scheduling.Tasks");
}
