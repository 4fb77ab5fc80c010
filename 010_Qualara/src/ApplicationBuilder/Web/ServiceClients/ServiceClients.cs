/*
 * Declares the data contracts that the web layer passes to and from its service clients: commands,
 * one request, model-update fragments, result classes and a message, none with behavior of its
 * own. Commands implement ICommand, or ICommandWithResult<T> where T names the result shape, such
 * as int, Unit, CreateResult or a result class declared alongside. Partial edits are classes
 * implementing IModelUpdateContract<T>, and several create commands carry a ModelUpdates list
 * typed to the same T, so the compiler admits only fragments for that model there. Members marked
 * required must be set in every object initializer; Optional members and lists initialized to []
 * may be left alone, and other reference properties without an initializer start as null.
 */
namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
   /// <summary>
   /// Implements plain ICommand, so unlike the ICommandWithResult types it declares no result type;
   /// ApproveApplicationNotesResult below is not tied to it by any generic argument.
   /// </summary>
   public class ApproveApplicationNotesCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required int ApplicationNotesId { get; set; }
   }

   /// <summary>
   /// Both members are plain settable properties that hold false and the enum's zero value until
   /// assigned.
   /// </summary>
   public class ApproveApplicationNotesResult
   {
      public bool IsSuccess { get; set; }

      public ApproveApplicationNotesResultCode ResultCode { get; set; }
   }

   /// <summary>
   /// SettingSystemNames starts as an empty List, so code can Add to it without a null check, while
   /// CategorySystemName has no initializer and is null until set.
   /// </summary>
   public class CategorySettingsSystemNames
   {
      public string CategorySystemName { get; set; }

      public global::System.Collections.Generic.List<string> SettingSystemNames { get; set; } = [];
   }

   /// <summary>
   /// Unlike CategorySettingsSystemNames, SettingNames is a read-only list with no initializer, so
   /// it is null until assigned and cannot be appended to through this interface.
   /// </summary>
   public class CategoryToSettings
   {
      public string CategorySystemName { get; set; }

      public global::System.Collections.Generic.IReadOnlyList<string> SettingNames { get; set; }
   }

   /// <summary>
   /// Every member is Optional and none is required, so an instance may be created with nothing
   /// assigned. It is one of three IModelUpdateContract&lt;ApplicationNotes&gt; fragments here,
   /// with the type-change and release-notes fragments, that fit
   /// CreateApplicationNotesCommand.ModelUpdates.
   /// </summary>
   public class ChangeApplicationNotesModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ApplicationNotes>
   {
      public global::Qualara.Core.Contract.Api.Optional<global::Qualara.Core.Contract.Api.Color.Color> BackgroundColor { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> IsPublished { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> Notes { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<TenantsSelection> Tenants { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> Title { get; set; }
   }

   /// <summary>
   /// Its one member is required, so this fragment cannot be built without naming an
   /// ApplicationNotesKind.
   /// </summary>
   public class ChangeApplicationNotesTypeModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ApplicationNotes>
   {
      public required ApplicationNotesKind ApplicationNoteType { get; set; }
   }

   /// <summary>
   /// Fits the ModelUpdates list of CreateFeatureGroupCommand, whose own Description member means a
   /// description can be given both directly and through this fragment.
   /// </summary>
   public class ChangeFeatureGroupPropertiesUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<FeatureGroup>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> Name { get; set; }
   }

   /// <summary>
   /// Targets Feature, not FeatureGroup, so it cannot be placed in
   /// CreateFeatureGroupCommand.ModelUpdates, which accepts only FeatureGroup fragments.
   /// </summary>
   public class ChangeFeaturePropertiesUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Feature>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> FeatureGroupId { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> IsRequiredInParentGroup { get; set; }
   }

   /// <summary>
   /// The only Issue fragment here, so it is what CreateIssueCommand.ModelUpdates can hold besides
   /// other IModelUpdateContract&lt;Issue&gt; types.
   /// </summary>
   public class ChangeIssueModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Issue>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> Subject { get; set; }
   }

   /// <summary>
   /// Scope reuses ListSettingsScopeKind, the type CreateListSettingsCommand requires, and this
   /// fragment fits that command's ModelUpdates list.
   /// </summary>
   public class ChangeListSettingsModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ListSettings>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> DisplayValue { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<ListSettingsScopeKind> Scope { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> Version { get; set; }
   }

   /// <summary>
   /// CultureName is required while the three caption texts are Optional, so each instance is tied
   /// to one culture; changing captions for two cultures takes two instances.
   /// </summary>
   public class ChangeLocalizableCaptionResourceModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<LocalizableCaption>
   {
      public required string CultureName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> CustomNewEntityCaption { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> PluralCaption { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> SingularCaption { get; set; }
   }

   /// <summary>
   /// Two separate fragments target MenuLayout: this one carries only Identifier, the next only
   /// UserGroupIds.
   /// </summary>
   public class ChangeMenuLayoutModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<MenuLayout>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> Identifier { get; set; }
   }

   /// <summary>
   /// UserGroupIds is an int array here, whereas the UI state contracts use IList&lt;int&gt; for a
   /// member of the same name.
   /// </summary>
   public class ChangeMenuLayoutUserGroupModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<MenuLayout>
   {
      public global::Qualara.Core.Contract.Api.Optional<int[]> UserGroupIds { get; set; }
   }

   /// <summary>
   /// Names ChangeReleaseNotesReadStatusResult as its result through ICommandWithResult; IsRead is
   /// required, so it must be set explicitly instead of falling back to false.
   /// </summary>
   public class ChangeReleaseNotesReadStatusCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<ChangeReleaseNotesReadStatusResult>
   {
      public required bool IsRead { get; set; }

      public required int ReleaseNotesId { get; set; }
   }

   /// <summary>
   /// ErrorMessage is annotated nullable; ResultCode holds the enum's zero value until assigned.
   /// </summary>
   public class ChangeReleaseNotesReadStatusResult
   {
      public string? ErrorMessage { get; set; }

      public ChangeReleaseNotesReadStatusResultCode ResultCode { get; set; }
   }

   /// <summary>
   /// Although named for release notes, it implements IModelUpdateContract&lt;ApplicationNotes&gt;,
   /// so it goes in the same ModelUpdates list as the other application-notes fragments.
   /// </summary>
   public class ChangeReleaseNotesUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ApplicationNotes>
   {
      public global::Qualara.Core.Contract.Api.Optional<bool> IsAnswerToSupportExpected { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> IsApproveNeeded { get; set; }
   }

   public class ChangeSettingValueTypeModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SettingValueType>
   {
      public global::Qualara.Core.Contract.Api.Optional<SettingValueKind> Kind { get; set; }
   }

   /// <summary>
   /// Additions and removals are separate Optional members, so one fragment may carry either list,
   /// both, or neither.
   /// </summary>
   public class ChangeTemplateFeaturesUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Template>
   {
      public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<int>> FeatureIdsToAdd { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<int>> FeatureIdsToRemove { get; set; }
   }

   public class ChangeTemplateModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Template>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }
   }

   /// <summary>
   /// Fits CreateTenantCommand.ModelUpdates, the only shown list typed to Tenant fragments.
   /// </summary>
   public class ChangeTenantPropertiesUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Tenant>
   {
      public global::Qualara.Core.Contract.Api.Optional<bool> IsDemo { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> Name { get; set; }
   }

   /// <summary>
   /// ColumnSystemName and UiDeviceKind are required in every instance; the other five members are
   /// Optional. UserDefinedWidthInPixels wraps int?, so a set value may itself be null, which
   /// Order, an Optional&lt;int&gt;, cannot hold.
   /// </summary>
   public class ChangeUiColumnStateModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<UiListState>
   {
      public required string ColumnSystemName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<UiColumnFilterItemModel>> FilterItems { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> IsVisible { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> Order { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<UiColumnSortStateModel> SortState { get; set; }

      public required global::Qualara.Core.Contract.Api.UiListStates.UiDeviceKind UiDeviceKind { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int?> UserDefinedWidthInPixels { get; set; }
   }

   /// <summary>
   /// UserGroupIds has the same Optional&lt;IList&lt;int&gt;&gt; shape as the member on
   /// CreateUiListStateCommand, and this fragment fits that command's ModelUpdates list.
   /// </summary>
   public class ChangeUiListStateModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<UiListState>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> IsQuickAccessAvailable { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> IsShownAsShortcut { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> IsVisibleInMainMenu { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> SkipLoadOnOpenList { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<int>> UserGroupIds { get; set; }
   }

   public class ChangeUiTabContainerStateModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<UiTabContainerState>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> DisplayName { get; set; }
   }

   /// <summary>
   /// Targets UiTabContainerState, the same model as the fragment above, so both fit
   /// CreateUiTabContainerStateCommand.ModelUpdates; TabStateId is required, IsVisible is not.
   /// </summary>
   public class ChangeUiTabStateModelUpdate : global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<UiTabContainerState>
   {
      public global::Qualara.Core.Contract.Api.Optional<bool> IsVisible { get; set; }

      public required int TabStateId { get; set; }
   }

   /// <summary>
   /// The only IRequest here; both names are required strings, and the class declares no result
   /// type.
   /// </summary>
   public class CheckFeatureSelectedForTemplateRequest : global::Qualara.Core.Contract.Api.Requests.IRequest
   {
      public required string FeatureSystemName { get; set; }

      public required string TemplateName { get; set; }
   }

   /// <summary>
   /// All three members are nullable, so an instance with nothing set is valid; At is a
   /// DateTimeOffset, which keeps the offset together with the instant.
   /// </summary>
   public class CompletedInfo
   {
      public global::System.DateTimeOffset? At { get; set; }

      public int? By { get; set; }

      public CompletedEventKind? CompletedEvent { get; set; }
   }

   /// <summary>
   /// The result type is CopySettingValuesResultCode itself rather than a wrapper class. Source and
   /// destination are required, while OverwriteDestinationValues and SettingValueMapping are
   /// Optional and may be left unassigned.
   /// </summary>
   public class CopySettingValuesCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<CopySettingValuesResultCode>
   {
      public required SettingValueTypeModel DestinationSettingValueType { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<bool> OverwriteDestinationValues { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<SettingValueMappingModel> SettingValueMapping { get; set; }

      public required SettingValueTypeModel SourceSettingValueType { get; set; }
   }

   /// <summary>
   /// ModelUpdates is required but has no initializer, so the caller must assign a list, which may
   /// be empty; in CreateIssueCommand, by contrast, the list starts empty and need not be set.
   /// </summary>
   public class CreateApplicationNotesCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required ApplicationNotesKind ApplicationNotesType { get; set; }

      public required global::System.Collections.Generic.IList<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ApplicationNotes>> ModelUpdates { get; set; }

      public required string Notes { get; set; }

      public required string Title { get; set; }
   }

   /// <summary>
   /// Returns Unit, a result type with no payload; Subject and Type are required, the other three
   /// may be left unassigned.
   /// </summary>
   public class CreateEventLogRecordCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<global::Qualara.Core.Contract.Api.Response.Result.Unit>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> Content { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

      public required string Subject { get; set; }

      public required string Type { get; set; }
   }

   /// <summary>
   /// Declares an int result; ModelUpdates starts empty, so an initializer may skip it.
   /// </summary>
   public class CreateFeatureGroupCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> Description { get; set; }

      public global::System.Collections.Generic.List<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<FeatureGroup>> ModelUpdates { get; set; } = [];

      public required string Name { get; set; }
   }

   /// <summary>
   /// Implements IMultipartUploadCommand instead of ICommand; the file content is the Stream in the
   /// required FileRepresentation, sent with FileName and IssueId.
   /// </summary>
   public class CreateIssueAttachmentAndUploadCommand : global::Qualara.Core.Contract.Upload.IMultipartUploadCommand
   {
      public required string FileName { get; set; }

      public required global::System.IO.Stream FileRepresentation { get; set; }

      public required int IssueId { get; set; }
   }

   /// <summary>
   /// Result type is CreateResult rather than a bare int; AppName, AppVersion, Description and
   /// Subject are all required.
   /// </summary>
   public class CreateIssueCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<global::Qualara.Core.Contract.Api.Response.Result.CreateResult>
   {
      public required string AppName { get; set; }

      public required string AppVersion { get; set; }

      public required string Description { get; set; }

      public global::System.Collections.Generic.List<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Issue>> ModelUpdates { get; set; } = [];

      public required string Subject { get; set; }
   }

   /// <summary>
   /// Kind and Scope are required enums, so neither can silently keep its zero value.
   /// </summary>
   public class CreateListSettingsCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required string Content { get; set; }

      public required string DisplayValue { get; set; }

      public required ListSettingsKind Kind { get; set; }

      public required global::System.Collections.Generic.IList<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ListSettings>> ModelUpdates { get; set; }

      public required ListSettingsScopeKind Scope { get; set; }
   }

   /// <summary>
   /// Only EntityKind is required; caption texts, if any, come through ModelUpdates as
   /// ChangeLocalizableCaptionResourceModelUpdate instances, each naming one culture.
   /// </summary>
   public class CreateLocalizableCaptionCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
   {
      public required LocalizableCaptionEntityKind EntityKind { get; set; }

      public global::System.Collections.Generic.List<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<LocalizableCaption>> ModelUpdates { get; set; } = [];
   }

   /// <summary>
   /// IsGlobal is required, so it must be stated even when false; UserGroupIds has the same
   /// Optional int-array shape as ChangeMenuLayoutUserGroupModelUpdate.
   /// </summary>
   public class CreateMenuLayoutCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
   {
      public required string Identifier { get; set; }

      public required bool IsGlobal { get; set; }

      public required string ServiceName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int[]> UserGroupIds { get; set; }
   }

   /// <summary>
   /// Holds at most one EntityReference as an Optional; the plural command below carries a required
   /// list instead and otherwise has the same members.
   /// </summary>
   public class CreateNotificationActionCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required ActionUrl ActionUrl { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<NotificationEntityReference> EntityReference { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<global::System.DateTimeOffset> NotificationActiveSinceDate { get; set; }

      public required string NotificationTypeSystemName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> RecipientUserId { get; set; }
   }

   /// <summary>
   /// EntityReferences is required and read-only; the list may still be empty, since nothing here
   /// checks its count.
   /// </summary>
   public class CreateNotificationActionsCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required ActionUrl ActionUrl { get; set; }

      public required global::System.Collections.Generic.IReadOnlyList<NotificationEntityReference> EntityReferences { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<global::System.DateTimeOffset> NotificationActiveSinceDate { get; set; }

      public required string NotificationTypeSystemName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> OrganizationalUnitId { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> RecipientUserId { get; set; }
   }

   /// <summary>
   /// Declares an int result; SystemName and TypeDefinesActionUrl are required, the two
   /// route-related strings Optional.
   /// </summary>
   public class CreateNotificationActionTypeCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
   {
      public global::Qualara.Core.Contract.Api.Optional<string> QualaraDefaultAppName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<string> QualaraRoute { get; set; }

      public global::System.Collections.Generic.List<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<NotificationActionType>> ModelUpdates { get; set; } = [];

      public required string SystemName { get; set; }

      public required bool TypeDefinesActionUrl { get; set; }
   }

   public class CreateReportsDbUserCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required string UserName { get; set; }
   }

   /// <summary>
   /// ParentSettingsCategoryId is Optional, so a category can be created without any parent id
   /// given.
   /// </summary>
   public class CreateSettingCategoryCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required global::System.Collections.Generic.IList<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SettingCategory>> ModelUpdates { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<int> ParentSettingsCategoryId { get; set; }

      public required string SystemName { get; set; }
   }

   /// <summary>
   /// Id and ParentId are both required LevelId values, so every instance names a parent value.
   /// </summary>
   public class CreateSettingLevelCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required string DisplayName { get; set; }

      public required LevelId Id { get; set; }

      public required LevelId ParentId { get; set; }
   }

   /// <summary>
   /// ValueKind uses SettingValueKind, the same type ChangeSettingValueTypeModelUpdate changes
   /// through its Kind member.
   /// </summary>
   public class CreateSettingValueTypeCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required global::System.Collections.Generic.IList<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<SettingValueType>> ModelUpdates { get; set; }

      public required int SettingCategoryId { get; set; }

      public required string SystemName { get; set; }

      public required SettingValueKind ValueKind { get; set; }
   }

   public class CreateTemplateCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
   {
      public global::System.Collections.Generic.List<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Template>> ModelUpdates { get; set; } = [];

      public required string TemplateName { get; set; }
   }

   /// <summary>
   /// TemplateId, TenantDomainName and TenantName are required; ModelUpdates is required too, with
   /// no initializer.
   /// </summary>
   public class CreateTenantCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required global::System.Collections.Generic.IList<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Tenant>> ModelUpdates { get; set; }

      public required int TemplateId { get; set; }

      public required string TenantDomainName { get; set; }

      public required string TenantName { get; set; }
   }

   /// <summary>
   /// Returns an int, unlike CreateUiTabContainerStateCommand, which is a plain ICommand though it
   /// has nearly the same members.
   /// </summary>
   public class CreateUiListStateCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<int>
   {
      public required UiStateAccessKind AccessKind { get; set; }

      public required string DisplayName { get; set; }

      public required string ListSystemName { get; set; }

      public global::System.Collections.Generic.List<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<UiListState>> ModelUpdates { get; set; } = [];

      public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<int>> UserGroupIds { get; set; }
   }

   public class CreateUiTabContainerStateCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required UiStateAccessKind AccessKind { get; set; }

      public required string DisplayName { get; set; }

      public required global::System.Collections.Generic.IList<global::Qualara.Core.Contract.Api.Commands.IModelUpdateContract<UiTabContainerState>> ModelUpdates { get; set; }

      public required string TabContainerSystemName { get; set; }

      public global::Qualara.Core.Contract.Api.Optional<global::System.Collections.Generic.IList<int>> UserGroupIds { get; set; }
   }

   /// <summary>
   /// In a debugger an instance shows as text such as "Culture Id=3", taken from Id.
   /// </summary>
   [global::System.Diagnostics.DebuggerDisplay("Culture Id={Id}")]
   public class Culture
   {
      public string CultureName { get; set; }

      public string DisplayName { get; set; }

      public int Id { get; set; }

      public bool IsActive { get; set; }

      public bool IsDefault { get; set; }

      public bool IsSystem { get; set; }
   }

   /// <summary>
   /// Pairs one CultureName with one result code, so an outcome in DeactivateCulturesResult.Results
   /// can be matched back by name.
   /// </summary>
   public class DeactivateCultureResult
   {
      public string CultureName { get; set; }

      public DeactivateCultureResultCode ResultCode { get; set; }
   }

   /// <summary>
   /// CultureNames is required and names cultures by string, not by Culture.Id.
   /// </summary>
   public class DeactivateCulturesCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<DeactivateCulturesResult>
   {
      public required global::System.Collections.Generic.IList<string> CultureNames { get; set; }
   }

   /// <summary>
   /// Results starts as an empty list, so it is not null even when no entry was added.
   /// </summary>
   public class DeactivateCulturesResult
   {
      public global::System.Collections.Generic.IList<DeactivateCultureResult> Results { get; set; } = [];
   }

   /// <summary>
   /// Implements IMessage; DefaultCulture is a plain string and Tenant a TenantDescriptor, both
   /// null until set.
   /// </summary>
   public class DefaultCultureChangedMessage : global::Qualara.Core.Contract.Api.Messaging.IMessage
   {
      public global::System.DateTimeOffset CreatedAt { get; set; }

      public string DefaultCulture { get; set; }

      public string EventType { get; set; }

      public string SenderModule { get; set; }

      public int SerializedMessageId { get; set; }

      public global::Qualara.Core.Contract.Api.System.Tenant.TenantDescriptor Tenant { get; set; }
   }

   public class DeleteApplicationNotesCommand : global::Qualara.Core.Contract.Api.Commands.ICommand
   {
      public required int ApplicationNotesId { get; set; }
   }

   /// <summary>
   /// Returns Unit; AttachmentId is its only member and is required.
   /// </summary>
   public class DeleteAttachmentCommand : global::Qualara.Core.Contract.Api.Batching.ICommandWithResult<global::Qualara.Core.Contract.Api.Response.Result.Unit>
   {
      public required int AttachmentId { get; set; }
   }
}
