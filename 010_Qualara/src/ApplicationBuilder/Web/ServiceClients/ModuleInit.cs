/*
 * Registers 21 web service client classes with the app container. Each client class gets four
 * registrations against the same implementation: its async client interface, its sync client
 * interface, and IWebClient<T> for each of those two interfaces. Code that asks the container for
 * any of those four types is therefore mapped to that one client class. The
 * UiTabContainerStateApiServiceClient class in this folder fits this scheme: it derives from
 * WebClient of its async interface and implements both the sync and the async interface. How long
 * instances live, and whether the four registrations share one instance, is decided by the
 * registry and not here.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// Because the class is internal, code outside this assembly can reach it only through the
/// IModuleRegistrar interface.
/// </summary>
internal class ModuleInit : IModuleRegistrar
{
    /// <summary>
    /// Makes 84 Register&lt;TService, TImplementation&gt; calls, four per client class. A new
    /// client needs the same four lines; if one is left out, that service type gets no registration
    /// from this method.
    /// </summary>
    public void RegisterComponents(IQualaraAppContainerRegistry registry)
    {
        // The type argument inside each IWebClient<T> is always the interface registered on the
        // next line, so the wrapper and the plain interface point to the same client class.
        registry.Register<IWebClient<IAppBuilderBatchApiServiceAsyncClient>, AppBuilderBatchApiServiceClient>();
        registry.Register<IAppBuilderBatchApiServiceAsyncClient, AppBuilderBatchApiServiceClient>();

        // The sync pair follows the async pair and maps to the same
        // AppBuilderBatchApiServiceClient class, so one class must satisfy both interface
        // families.
        registry.Register<IWebClient<IAppBuilderBatchApiServiceClient>, AppBuilderBatchApiServiceClient>();
        registry.Register<IAppBuilderBatchApiServiceClient, AppBuilderBatchApiServiceClient>();

        // Feature client, following the same order: the async pair first, then the sync pair.
        registry.Register<IWebClient<IFeatureApiServiceAsyncClient>, FeatureApiServiceClient>();
        registry.Register<IFeatureApiServiceAsyncClient, FeatureApiServiceClient>();

        registry.Register<IWebClient<IFeatureApiServiceClient>, FeatureApiServiceClient>();
        registry.Register<IFeatureApiServiceClient, FeatureApiServiceClient>();

        registry.Register<IWebClient<ISettingsApiServiceAsyncClient>, SettingsApiServiceClient>();
        registry.Register<ISettingsApiServiceAsyncClient, SettingsApiServiceClient>();

        registry.Register<IWebClient<ISettingsApiServiceClient>, SettingsApiServiceClient>();
        registry.Register<ISettingsApiServiceClient, SettingsApiServiceClient>();

        registry.Register<IWebClient<ICultureApiServiceAsyncClient>, CultureApiServiceClient>();
        registry.Register<ICultureApiServiceAsyncClient, CultureApiServiceClient>();

        registry.Register<IWebClient<ICultureApiServiceClient>, CultureApiServiceClient>();
        registry.Register<ICultureApiServiceClient, CultureApiServiceClient>();

        registry.Register<IWebClient<INotificationActionApiServiceAsyncClient>, NotificationActionApiServiceClient>();
        registry.Register<INotificationActionApiServiceAsyncClient, NotificationActionApiServiceClient>();

        registry.Register<IWebClient<INotificationActionApiServiceClient>, NotificationActionApiServiceClient>();
        registry.Register<INotificationActionApiServiceClient, NotificationActionApiServiceClient>();

        // This call is wrapped only for line length; its type arguments follow the same four-way
        // pattern as the single-line calls.
        registry.Register<IWebClient<INotificationActionTypeApiServiceAsyncClient>,
            NotificationActionTypeApiServiceClient>();
        registry.Register<INotificationActionTypeApiServiceAsyncClient, NotificationActionTypeApiServiceClient>();

        registry.Register<IWebClient<INotificationActionTypeApiServiceClient>,
            NotificationActionTypeApiServiceClient>();
        registry.Register<INotificationActionTypeApiServiceClient, NotificationActionTypeApiServiceClient>();

        registry.Register<IWebClient<IEventLogApiServiceAsyncClient>,
            EventLogApiServiceClient>();
        registry.Register<IEventLogApiServiceAsyncClient, EventLogApiServiceClient>();

        registry.Register<IWebClient<IEventLogApiServiceClient>, EventLogApiServiceClient>();
        registry.Register<IEventLogApiServiceClient, EventLogApiServiceClient>();

        // Help tag client. Its registrations sit apart from the HelpTags list carried by
        // AppBuilderMetadataPackageBody, which is a plain data object and not registered here.
        registry.Register<IWebClient<IHelpTagApiServiceAsyncClient>, HelpTagApiServiceClient>();
        registry.Register<IHelpTagApiServiceAsyncClient, HelpTagApiServiceClient>();

        registry.Register<IWebClient<IHelpTagApiServiceClient>, HelpTagApiServiceClient>();
        registry.Register<IHelpTagApiServiceClient, HelpTagApiServiceClient>();

        registry.Register<IWebClient<IIssueApiServiceAsyncClient>, IssueApiServiceClient>();
        registry.Register<IIssueApiServiceAsyncClient, IssueApiServiceClient>();

        registry.Register<IWebClient<IIssueApiServiceClient>, IssueApiServiceClient>();
        registry.Register<IIssueApiServiceClient, IssueApiServiceClient>();

        registry.Register<IWebClient<ILocalizableCaptionApiServiceAsyncClient>, LocalizableCaptionApiServiceClient>();
        registry.Register<ILocalizableCaptionApiServiceAsyncClient, LocalizableCaptionApiServiceClient>();

        registry.Register<IWebClient<ILocalizableCaptionApiServiceClient>, LocalizableCaptionApiServiceClient>();
        registry.Register<ILocalizableCaptionApiServiceClient, LocalizableCaptionApiServiceClient>();

        registry.Register<IWebClient<IMenuLayoutApiServiceAsyncClient>, MenuLayoutApiServiceClient>();
        registry.Register<IMenuLayoutApiServiceAsyncClient, MenuLayoutApiServiceClient>();

        registry.Register<IWebClient<IMenuLayoutApiServiceClient>, MenuLayoutApiServiceClient>();
        registry.Register<IMenuLayoutApiServiceClient, MenuLayoutApiServiceClient>();

        // The reports support client also gets all four registrations, even though only the
        // IWebClient lines are wrapped.
        registry.Register<IWebClient<IAppBuilderReportsSupportApiServiceAsyncClient>,
            AppBuilderReportsSupportApiServiceClient>();
        registry.Register<IAppBuilderReportsSupportApiServiceAsyncClient, AppBuilderReportsSupportApiServiceClient>();

        registry.Register<IWebClient<IAppBuilderReportsSupportApiServiceClient>,
            AppBuilderReportsSupportApiServiceClient>();
        registry.Register<IAppBuilderReportsSupportApiServiceClient, AppBuilderReportsSupportApiServiceClient>();

        registry.Register<IWebClient<IAppRegistrationApiServiceAsyncClient>, AppRegistrationApiServiceClient>();
        registry.Register<IAppRegistrationApiServiceAsyncClient, AppRegistrationApiServiceClient>();

        registry.Register<IWebClient<IAppRegistrationApiServiceClient>, AppRegistrationApiServiceClient>();
        registry.Register<IAppRegistrationApiServiceClient, AppRegistrationApiServiceClient>();

        // Both Misavia mobile clients below follow the four-way pattern, each with its own
        // implementation class.
        registry.Register<IWebClient<IMisaviaMobileListSettingsApiServiceAsyncClient>,
            MisaviaMobileListSettingsApiServiceClient>();
        registry.Register<IMisaviaMobileListSettingsApiServiceAsyncClient, MisaviaMobileListSettingsApiServiceClient>();

        registry.Register<IWebClient<IMisaviaMobileListSettingsApiServiceClient>,
            MisaviaMobileListSettingsApiServiceClient>();
        registry.Register<IMisaviaMobileListSettingsApiServiceClient, MisaviaMobileListSettingsApiServiceClient>();

        registry.Register<IWebClient<IMisaviaMobileSettingsApiServiceAsyncClient>,
            MisaviaMobileSettingsApiServiceClient>();
        registry.Register<IMisaviaMobileSettingsApiServiceAsyncClient, MisaviaMobileSettingsApiServiceClient>();

        registry.Register<IWebClient<IMisaviaMobileSettingsApiServiceClient>, MisaviaMobileSettingsApiServiceClient>();
        registry.Register<IMisaviaMobileSettingsApiServiceClient, MisaviaMobileSettingsApiServiceClient>();

        // The notes client is registered like the others. Its replies use models such as the
        // ApplicationNotes types defined alongside this file.
        registry.Register<IWebClient<IApplicationNotesApiServiceAsyncClient>, ApplicationNotesApiServiceClient>();
        registry.Register<IApplicationNotesApiServiceAsyncClient, ApplicationNotesApiServiceClient>();

        registry.Register<IWebClient<IApplicationNotesApiServiceClient>, ApplicationNotesApiServiceClient>();
        registry.Register<IApplicationNotesApiServiceClient, ApplicationNotesApiServiceClient>();

        registry.Register<IWebClient<ITemplateApiServiceAsyncClient>, TemplateApiServiceClient>();
        registry.Register<ITemplateApiServiceAsyncClient, TemplateApiServiceClient>();

        registry.Register<IWebClient<ITemplateApiServiceClient>, TemplateApiServiceClient>();
        registry.Register<ITemplateApiServiceClient, TemplateApiServiceClient>();

        // Tenant client; AddTenantFeaturesModelUpdate in this folder targets the same Tenant
        // model.
        registry.Register<IWebClient<ITenantApiServiceAsyncClient>, TenantApiServiceClient>();
        registry.Register<ITenantApiServiceAsyncClient, TenantApiServiceClient>();

        registry.Register<IWebClient<ITenantApiServiceClient>, TenantApiServiceClient>();
        registry.Register<ITenantApiServiceClient, TenantApiServiceClient>();

        registry.Register<IWebClient<ITimeZoneApiServiceAsyncClient>, TimeZoneApiServiceClient>();
        registry.Register<ITimeZoneApiServiceAsyncClient, TimeZoneApiServiceClient>();

        registry.Register<IWebClient<ITimeZoneApiServiceClient>, TimeZoneApiServiceClient>();
        registry.Register<ITimeZoneApiServiceClient, TimeZoneApiServiceClient>();

        // UI list state client, whose model is the target of AddUiColumnStateModelUpdate.
        registry.Register<IWebClient<IUiListStateApiServiceAsyncClient>, UiListStateApiServiceClient>();
        registry.Register<IUiListStateApiServiceAsyncClient, UiListStateApiServiceClient>();

        registry.Register<IWebClient<IUiListStateApiServiceClient>, UiListStateApiServiceClient>();
        registry.Register<IUiListStateApiServiceClient, UiListStateApiServiceClient>();

        // The UI tab container state client is registered last. Its class returns itself from
        // Service, so both interface families resolve to methods on one object.
        registry.Register<IWebClient<IUiTabContainerStateApiServiceAsyncClient>, UiTabContainerStateApiServiceClient>();
        registry.Register<IUiTabContainerStateApiServiceAsyncClient, UiTabContainerStateApiServiceClient>();

        registry.Register<IWebClient<IUiTabContainerStateApiServiceClient>, UiTabContainerStateApiServiceClient>();
        registry.Register<IUiTabContainerStateApiServiceClient, UiTabContainerStateApiServiceClient>();
    }
}
