/*
 * Shared, read-only FeatureName values for the application builder, all created with the group
 * "AppBuilder": one for the system as a whole and five for its areas, whose second names are
 * prefixed "ApplicationBuilder.". Because they are static readonly, each is built once and reused.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

public static class ApplicationBuilderFeatureNames
{
    public static readonly FeatureName System = new("AppBuilder", "System");

    public static readonly FeatureName ApplicationBuilder_Tenants = new("AppBuilder", "ApplicationBuilder.Tenants");
    public static readonly FeatureName ApplicationBuilder_Settings = new("AppBuilder", "ApplicationBuilder.Settings");
    public static readonly FeatureName ApplicationBuilder_NotificationActions = new("AppBuilder", "ApplicationBuilder.NotificationActions");
    public static readonly FeatureName ApplicationBuilder_ApplicationNotes = new("AppBuilder", "ApplicationBuilder.ApplicationNotes");
    public static readonly FeatureName ApplicationBuilder_Templates = new("AppBuilder", "ApplicationBuilder.Templates");
}
