/*
 * Registers the application-builder web service clients with the app container. For each of
 * twenty-one client classes, RegisterComponents maps four service types to that one class: the
 * async client interface, the sync client interface, and IWebClient over each of them. Nothing
 * here creates instances or reads configuration; it only records type mappings on the registry
 * passed in. No call depends on another's result, and the 84 service types mapped are all
 * distinct, so no mapping in this module replaces another.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// Implements IModuleRegistrar and holds no fields, so its only effect is what
    /// RegisterComponents does to the registry it is given.
    /// </summary>
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Makes 84 Register calls, four per client class, and passes no lifetime or factory, so
        /// how long a resolved client lives is left to the registry's defaults. A client added to
        /// this module needs all four lines; if one is left out, that service type is not mapped by
        /// this module.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // ===== Class: GROUP: AppBuilderBatchApiService : AppBuilderBatchApiService =====
            registry.Register<IWebClient<IAppBuilderBatchApiServiceAsyncClient>, AppBuilderBatchApiServiceClient>();
            // The async interface is mapped both directly and through IWebClient of it, so code
            // asking for either form gets AppBuilderBatchApiServiceClient.
            registry.Register<IAppBuilderBatchApiServiceAsyncClient, AppBuilderBatchApiServiceClient>();
            registry.Register<IWebClient<IAppBuilderBatchApiServiceClient>, AppBuilderBatchApiServiceClient>();
            registry.Register<IAppBuilderBatchApiServiceClient, AppBuilderBatchApiServiceClient>();

            // ===== Class: GROUP: FeatureApiService : FeatureApiService =====
            registry.Register<IWebClient<IFeatureApiServiceAsyncClient>, FeatureApiServiceClient>();
            registry.Register<IFeatureApiServiceAsyncClient, FeatureApiServiceClient>();
            // The sync pair mirrors the async pair above. When renaming or removing
            // FeatureApiServiceClient, all four of its mappings must change together.
            registry.Register<IWebClient<IFeatureApiServiceClient>, FeatureApiServiceClient>();
            registry.Register<IFeatureApiServiceClient, FeatureApiServiceClient>();

            // ===== Class: GROUP: SettingsApiService : SettingsApiService =====
            registry.Register<IWebClient<ISettingsApiServiceAsyncClient>, SettingsApiServiceClient>();
            // The IWebClient forms let a consumer depend on the generic web-client type for the
            // Settings service rather than on this interface alone.
            registry.Register<ISettingsApiServiceAsyncClient, SettingsApiServiceClient>();
            registry.Register<IWebClient<ISettingsApiServiceClient>, SettingsApiServiceClient>();
            registry.Register<ISettingsApiServiceClient, SettingsApiServiceClient>();

            // ===== Class: GROUP: CultureApiService : CultureApiService =====
            registry.Register<IWebClient<ICultureApiServiceAsyncClient>, CultureApiServiceClient>();
            // The sync registrations below point at the same CultureApiServiceClient type, so both
            // calling styles reach one implementation class.
            registry.Register<ICultureApiServiceAsyncClient, CultureApiServiceClient>();
            registry.Register<IWebClient<ICultureApiServiceClient>, CultureApiServiceClient>();
            registry.Register<ICultureApiServiceClient, CultureApiServiceClient>();

            // ===== Class: GROUP: NotificationActionApiService : NotificationActionApiService =====
            registry.Register<IWebClient<INotificationActionApiServiceAsyncClient>, NotificationActionApiServiceClient>();
            // NotificationAction and NotificationActionType are separate client classes, each with
            // its own four mappings; they share no service types.
            registry.Register<INotificationActionApiServiceAsyncClient, NotificationActionApiServiceClient>();
            registry.Register<IWebClient<INotificationActionApiServiceClient>, NotificationActionApiServiceClient>();
            registry.Register<INotificationActionApiServiceClient, NotificationActionApiServiceClient>();

            // ===== Class: GROUP: NotificationActionTypeApiService : NotificationActionTypeApiService =====
            registry.Register<IWebClient<INotificationActionTypeApiServiceAsyncClient>, NotificationActionTypeApiServiceClient>();
            // This group's names differ from the group above only by the Type suffix, so take care
            // to edit the intended group.
            registry.Register<INotificationActionTypeApiServiceAsyncClient, NotificationActionTypeApiServiceClient>();
            registry.Register<IWebClient<INotificationActionTypeApiServiceClient>, NotificationActionTypeApiServiceClient>();
            registry.Register<INotificationActionTypeApiServiceClient, NotificationActionTypeApiServiceClient>();

            // ===== Class: GROUP: EventLogApiService : EventLogApiService =====
            registry.Register<IWebClient<IEventLogApiServiceAsyncClient>, EventLogApiServiceClient>();
            // No lifetime is passed, so whether the sync and async EventLog interfaces yield one
            // shared instance depends on the registry, not on this code.
            registry.Register<IEventLogApiServiceAsyncClient, EventLogApiServiceClient>();
            registry.Register<IWebClient<IEventLogApiServiceClient>, EventLogApiServiceClient>();
            registry.Register<IEventLogApiServiceClient, EventLogApiServiceClient>();

            // ===== Class: GROUP: HelpTagApiService : HelpTagApiService =====
            registry.Register<IWebClient<IHelpTagApiServiceAsyncClient>, HelpTagApiServiceClient>();
            // The IWebClient mapping on the line above serves consumers typed on the generic
            // wrapper; this line serves those typed on the HelpTag async interface.
            registry.Register<IHelpTagApiServiceAsyncClient, HelpTagApiServiceClient>();
            registry.Register<IWebClient<IHelpTagApiServiceClient>, HelpTagApiServiceClient>();
            registry.Register<IHelpTagApiServiceClient, HelpTagApiServiceClient>();

            // ===== Class: GROUP: IssueApiService : IssueApiService =====
            registry.Register<IWebClient<IIssueApiServiceAsyncClient>, IssueApiServiceClient>();
            // Every Issue interface maps to the same concrete class, so swapping the
            // implementation means changing all four type arguments.
            registry.Register<IIssueApiServiceAsyncClient, IssueApiServiceClient>();
            registry.Register<IWebClient<IIssueApiServiceClient>, IssueApiServiceClient>();
            registry.Register<IIssueApiServiceClient, IssueApiServiceClient>();

            // ===== Class: GROUP: LocalizableCaptionApiService : LocalizableCaptionApiService =====
            registry.Register<IWebClient<ILocalizableCaptionApiServiceAsyncClient>, LocalizableCaptionApiServiceClient>();
            // As in every group, the async registrations come before the sync ones, though nothing
            // in the shown calls depends on that order.
            registry.Register<ILocalizableCaptionApiServiceAsyncClient, LocalizableCaptionApiServiceClient>();
            registry.Register<IWebClient<ILocalizableCaptionApiServiceClient>, LocalizableCaptionApiServiceClient>();
            registry.Register<ILocalizableCaptionApiServiceClient, LocalizableCaptionApiServiceClient>();

            // ===== Class: GROUP: MenuLayoutApiService : MenuLayoutApiService =====
            registry.Register<IWebClient<IMenuLayoutApiServiceAsyncClient>, MenuLayoutApiServiceClient>();
            // The four MenuLayout service types are distinct from those of every other group, so
            // these lines overwrite no earlier mapping.
            registry.Register<IMenuLayoutApiServiceAsyncClient, MenuLayoutApiServiceClient>();
            registry.Register<IWebClient<IMenuLayoutApiServiceClient>, MenuLayoutApiServiceClient>();
            registry.Register<IMenuLayoutApiServiceClient, MenuLayoutApiServiceClient>();

            // ===== Class: GROUP: AppBuilderReportsSupportApiService : AppBuilderReportsSupportApiService =====
            registry.Register<IWebClient<IAppBuilderReportsSupportApiServiceAsyncClient>, AppBuilderReportsSupportApiServiceClient>();
            // The reports-support client is mapped the same four ways, and its sync counterpart
            // and IWebClient wrapper follow.
            registry.Register<IAppBuilderReportsSupportApiServiceAsyncClient, AppBuilderReportsSupportApiServiceClient>();
            registry.Register<IWebClient<IAppBuilderReportsSupportApiServiceClient>, AppBuilderReportsSupportApiServiceClient>();
            registry.Register<IAppBuilderReportsSupportApiServiceClient, AppBuilderReportsSupportApiServiceClient>();

            // ===== Class: GROUP: AppRegistrationApiService : AppRegistrationApiService =====
            registry.Register<IWebClient<IAppRegistrationApiServiceAsyncClient>, AppRegistrationApiServiceClient>();
            // AppRegistration has the same async-then-sync layout; a missing line here would leave
            // that service type unmapped by this module.
            registry.Register<IAppRegistrationApiServiceAsyncClient, AppRegistrationApiServiceClient>();
            registry.Register<IWebClient<IAppRegistrationApiServiceClient>, AppRegistrationApiServiceClient>();
            registry.Register<IAppRegistrationApiServiceClient, AppRegistrationApiServiceClient>();

            // ===== Class: GROUP: SaperaMobileListSettingsApiService : SaperaMobileListSettingsApiService =====
            registry.Register<IWebClient<ISaperaMobileListSettingsApiServiceAsyncClient>, SaperaMobileListSettingsApiServiceClient>();
            // SaperaMobileListSettings and the SaperaMobileSettings group below are different
            // classes with near-identical names; keep their type arguments paired correctly.
            registry.Register<ISaperaMobileListSettingsApiServiceAsyncClient, SaperaMobileListSettingsApiServiceClient>();
            registry.Register<IWebClient<ISaperaMobileListSettingsApiServiceClient>, SaperaMobileListSettingsApiServiceClient>();
            registry.Register<ISaperaMobileListSettingsApiServiceClient, SaperaMobileListSettingsApiServiceClient>();

            // ===== Class: GROUP: SaperaMobileSettingsApiService : SaperaMobileSettingsApiService =====
            registry.Register<IWebClient<ISaperaMobileSettingsApiServiceAsyncClient>, SaperaMobileSettingsApiServiceClient>();
            // These SaperaMobileSettings mappings are independent of the list-settings group
            // above, even though the names overlap.
            registry.Register<ISaperaMobileSettingsApiServiceAsyncClient, SaperaMobileSettingsApiServiceClient>();
            registry.Register<IWebClient<ISaperaMobileSettingsApiServiceClient>, SaperaMobileSettingsApiServiceClient>();
            registry.Register<ISaperaMobileSettingsApiServiceClient, SaperaMobileSettingsApiServiceClient>();

            // ===== Class: GROUP: ApplicationNotesApiService : ApplicationNotesApiService =====
            registry.Register<IWebClient<IApplicationNotesApiServiceAsyncClient>, ApplicationNotesApiServiceClient>();
            // ApplicationNotes follows the standard four-way pattern, with no extra or missing
            // interface.
            registry.Register<IApplicationNotesApiServiceAsyncClient, ApplicationNotesApiServiceClient>();
            registry.Register<IWebClient<IApplicationNotesApiServiceClient>, ApplicationNotesApiServiceClient>();
            registry.Register<IApplicationNotesApiServiceClient, ApplicationNotesApiServiceClient>();

            // ===== Class: GROUP: TemplateApiService : TemplateApiService =====
            registry.Register<IWebClient<ITemplateApiServiceAsyncClient>, TemplateApiServiceClient>();
            // TemplateApiServiceClient is named as the implementation for both its async and its
            // sync interfaces.
            registry.Register<ITemplateApiServiceAsyncClient, TemplateApiServiceClient>();
            registry.Register<IWebClient<ITemplateApiServiceClient>, TemplateApiServiceClient>();
            registry.Register<ITemplateApiServiceClient, TemplateApiServiceClient>();

            // ===== Class: GROUP: TenantApiService : TenantApiService =====
            registry.Register<IWebClient<ITenantApiServiceAsyncClient>, TenantApiServiceClient>();
            // The Tenant client is registered under both interface families, so either calling
            // style resolves to one class.
            registry.Register<ITenantApiServiceAsyncClient, TenantApiServiceClient>();
            registry.Register<IWebClient<ITenantApiServiceClient>, TenantApiServiceClient>();
            registry.Register<ITenantApiServiceClient, TenantApiServiceClient>();

            // ===== Class: GROUP: TimeZoneApiService : TimeZoneApiService =====
            registry.Register<IWebClient<ITimeZoneApiServiceAsyncClient>, TimeZoneApiServiceClient>();
            // TimeZone follows the same pattern; both IWebClient wrappers resolve to
            // TimeZoneApiServiceClient.
            registry.Register<ITimeZoneApiServiceAsyncClient, TimeZoneApiServiceClient>();
            registry.Register<IWebClient<ITimeZoneApiServiceClient>, TimeZoneApiServiceClient>();
            registry.Register<ITimeZoneApiServiceClient, TimeZoneApiServiceClient>();

            // ===== Class: GROUP: UiListStateApiService : UiListStateApiService =====
            registry.Register<IWebClient<IUiListStateApiServiceAsyncClient>, UiListStateApiServiceClient>();
            // UiListState and the UiTabContainerState group below are separate clients with
            // separate mappings.
            registry.Register<IUiListStateApiServiceAsyncClient, UiListStateApiServiceClient>();
            registry.Register<IWebClient<IUiListStateApiServiceClient>, UiListStateApiServiceClient>();
            registry.Register<IUiListStateApiServiceClient, UiListStateApiServiceClient>();

            // ===== Class: GROUP: UiTabContainerStateApiService : UiTabContainerStateApiService =====
            registry.Register<IWebClient<IUiTabContainerStateApiServiceAsyncClient>, UiTabContainerStateApiServiceClient>();
            registry.Register<IUiTabContainerStateApiServiceAsyncClient, UiTabContainerStateApiServiceClient>();
            registry.Register<IWebClient<IUiTabContainerStateApiServiceClient>, UiTabContainerStateApiServiceClient>();
            // This is the final registration; a new client group added after it should repeat the
            // same four-line pattern.
            registry.Register<IUiTabContainerStateApiServiceClient, UiTabContainerStateApiServiceClient>();
        }
    }
}
