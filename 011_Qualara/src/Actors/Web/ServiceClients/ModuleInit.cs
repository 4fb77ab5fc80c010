/*
 * Registers the actor-area web service clients with the application container. Each client class
 * is mapped under four keys: its asynchronous interface, that interface wrapped in IWebClient<>,
 * its synchronous interface, and that one wrapped in IWebClient<>. One class therefore answers all
 * four lookups. This matches the three clients shown here, which each implement both interfaces
 * and derive from WebClient<> of their async interface. The method keeps no state of its own; it
 * only calls Register on the registry it is given.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients;

internal class ModuleInit : IModuleRegistrar
{
    /// <summary>
    /// Every call below is unconditional, so each run of this method issues the same Register calls
    /// in the same order, async pair first and then sync pair for every client.
    /// </summary>
    public void RegisterComponents(IQualaraAppContainerRegistry registry)
    {
          
        // For the async side, the plain interface mapping serves consumers that only need the
        // endpoint methods. The IWebClient<> mapping serves code that asks for the generic
        // web-client form. Both keys point at the same implementation class.
        registry.Register<IWebClient<IActorBulkOperationApiServiceAsyncClient>, ActorBulkOperationApiServiceClient>();
        registry.Register<IActorBulkOperationApiServiceAsyncClient, ActorBulkOperationApiServiceClient>();
          
        // The same class is registered again for its synchronous interface, in both the plain and
        // the IWebClient<> form, so the four-key pattern stays uniform.
        registry.Register<IWebClient<IActorBulkOperationApiServiceClient>, ActorBulkOperationApiServiceClient>();
        registry.Register<IActorBulkOperationApiServiceClient, ActorBulkOperationApiServiceClient>();
          
        // Every client needs all four lines. If one is left out, that particular interface gets no
        // mapping from this module, while the other three still resolve.
        registry.Register<IWebClient<IActorExternalDataApiServiceAsyncClient>, ActorExternalDataApiServiceClient>();
        registry.Register<IActorExternalDataApiServiceAsyncClient, ActorExternalDataApiServiceClient>();
          
        registry.Register<IWebClient<IActorExternalDataApiServiceClient>, ActorExternalDataApiServiceClient>();
        registry.Register<IActorExternalDataApiServiceClient, ActorExternalDataApiServiceClient>();
          
        // The clients whose names start with the plural Actors prefix are registered exactly like
        // the singular Actor ones. The prefix makes no difference to the registry calls.
        registry.Register<IWebClient<IActorsMetadataRecordApiServiceAsyncClient>, ActorsMetadataRecordApiServiceClient>();
        registry.Register<IActorsMetadataRecordApiServiceAsyncClient, ActorsMetadataRecordApiServiceClient>();
          
        registry.Register<IWebClient<IActorsMetadataRecordApiServiceClient>, ActorsMetadataRecordApiServiceClient>();
        registry.Register<IActorsMetadataRecordApiServiceClient, ActorsMetadataRecordApiServiceClient>();
          
        registry.Register<IWebClient<IActorsSetupApiServiceAsyncClient>, ActorsSetupApiServiceClient>();
        registry.Register<IActorsSetupApiServiceAsyncClient, ActorsSetupApiServiceClient>();
          
        registry.Register<IWebClient<IActorsSetupApiServiceClient>, ActorsSetupApiServiceClient>();
        registry.Register<IActorsSetupApiServiceClient, ActorsSetupApiServiceClient>();
          
        // Address-type client: two async keys, then two sync keys, all pointing at one class.
        registry.Register<IWebClient<IActorAddressTypeApiServiceAsyncClient>, ActorAddressTypeApiServiceClient>();
        registry.Register<IActorAddressTypeApiServiceAsyncClient, ActorAddressTypeApiServiceClient>();
          
        registry.Register<IWebClient<IActorAddressTypeApiServiceClient>, ActorAddressTypeApiServiceClient>();
        registry.Register<IActorAddressTypeApiServiceClient, ActorAddressTypeApiServiceClient>();
          
        // The attachment and attachment-type clients are separate classes. Each is bound only to
        // its own interfaces, so one cannot be resolved in place of the other.
        registry.Register<IWebClient<IActorAttachmentApiServiceAsyncClient>, ActorAttachmentApiServiceClient>();
        registry.Register<IActorAttachmentApiServiceAsyncClient, ActorAttachmentApiServiceClient>();
          
        registry.Register<IWebClient<IActorAttachmentApiServiceClient>, ActorAttachmentApiServiceClient>();
        registry.Register<IActorAttachmentApiServiceClient, ActorAttachmentApiServiceClient>();
          
        registry.Register<IWebClient<IActorAttachmentTypeApiServiceAsyncClient>, ActorAttachmentTypeApiServiceClient>();
        registry.Register<IActorAttachmentTypeApiServiceAsyncClient, ActorAttachmentTypeApiServiceClient>();
          
        registry.Register<IWebClient<IActorAttachmentTypeApiServiceClient>, ActorAttachmentTypeApiServiceClient>();
        registry.Register<IActorAttachmentTypeApiServiceClient, ActorAttachmentTypeApiServiceClient>();
          
        // Group client; each Register call names both the key type and the concrete class
        // explicitly, so nothing here is discovered by scanning.
        registry.Register<IWebClient<IActorGroupApiServiceAsyncClient>, ActorGroupApiServiceClient>();
        registry.Register<IActorGroupApiServiceAsyncClient, ActorGroupApiServiceClient>();
          
        registry.Register<IWebClient<IActorGroupApiServiceClient>, ActorGroupApiServiceClient>();
        registry.Register<IActorGroupApiServiceClient, ActorGroupApiServiceClient>();
          
        registry.Register<IWebClient<IActorsBatchApiServiceAsyncClient>, ActorsBatchApiServiceClient>();
        registry.Register<IActorsBatchApiServiceAsyncClient, ActorsBatchApiServiceClient>();
          
        registry.Register<IWebClient<IActorsBatchApiServiceClient>, ActorsBatchApiServiceClient>();
        registry.Register<IActorsBatchApiServiceClient, ActorsBatchApiServiceClient>();
          
        // The general actor client is registered no differently from the narrower clients around
        // it.
        registry.Register<IWebClient<IActorApiServiceAsyncClient>, ActorApiServiceClient>();
        registry.Register<IActorApiServiceAsyncClient, ActorApiServiceClient>();
          
        registry.Register<IWebClient<IActorApiServiceClient>, ActorApiServiceClient>();
        registry.Register<IActorApiServiceClient, ActorApiServiceClient>();
          
        registry.Register<IWebClient<IActorCustomFieldApiServiceAsyncClient>, ActorCustomFieldApiServiceClient>();
        registry.Register<IActorCustomFieldApiServiceAsyncClient, ActorCustomFieldApiServiceClient>();
          
        registry.Register<IWebClient<IActorCustomFieldApiServiceClient>, ActorCustomFieldApiServiceClient>();
        registry.Register<IActorCustomFieldApiServiceClient, ActorCustomFieldApiServiceClient>();
          
        // Lookup and membership clients follow the same four-key block.
        registry.Register<IWebClient<IActorLookupApiServiceAsyncClient>, ActorLookupApiServiceClient>();
        registry.Register<IActorLookupApiServiceAsyncClient, ActorLookupApiServiceClient>();
          
        registry.Register<IWebClient<IActorLookupApiServiceClient>, ActorLookupApiServiceClient>();
        registry.Register<IActorLookupApiServiceClient, ActorLookupApiServiceClient>();
          
        registry.Register<IWebClient<IActorMembershipApiServiceAsyncClient>, ActorMembershipApiServiceClient>();
        registry.Register<IActorMembershipApiServiceAsyncClient, ActorMembershipApiServiceClient>();
          
        registry.Register<IWebClient<IActorMembershipApiServiceClient>, ActorMembershipApiServiceClient>();
        registry.Register<IActorMembershipApiServiceClient, ActorMembershipApiServiceClient>();
          
        registry.Register<IWebClient<IActorMetadataApiServiceAsyncClient>, ActorMetadataApiServiceClient>();
        registry.Register<IActorMetadataApiServiceAsyncClient, ActorMetadataApiServiceClient>();
          
        registry.Register<IWebClient<IActorMetadataApiServiceClient>, ActorMetadataApiServiceClient>();
        registry.Register<IActorMetadataApiServiceClient, ActorMetadataApiServiceClient>();
          
        // The relation, relation-role and relation-type clients come in sequence. Each has its own
        // class and its own four mappings.
        registry.Register<IWebClient<IActorRelationApiServiceAsyncClient>, ActorRelationApiServiceClient>();
        registry.Register<IActorRelationApiServiceAsyncClient, ActorRelationApiServiceClient>();
          
        registry.Register<IWebClient<IActorRelationApiServiceClient>, ActorRelationApiServiceClient>();
        registry.Register<IActorRelationApiServiceClient, ActorRelationApiServiceClient>();
          
        registry.Register<IWebClient<IActorRelationRoleApiServiceAsyncClient>, ActorRelationRoleApiServiceClient>();
        registry.Register<IActorRelationRoleApiServiceAsyncClient, ActorRelationRoleApiServiceClient>();
          
        registry.Register<IWebClient<IActorRelationRoleApiServiceClient>, ActorRelationRoleApiServiceClient>();
        registry.Register<IActorRelationRoleApiServiceClient, ActorRelationRoleApiServiceClient>();
          
        registry.Register<IWebClient<IActorRelationTypeApiServiceAsyncClient>, ActorRelationTypeApiServiceClient>();
        registry.Register<IActorRelationTypeApiServiceAsyncClient, ActorRelationTypeApiServiceClient>();
          
        registry.Register<IWebClient<IActorRelationTypeApiServiceClient>, ActorRelationTypeApiServiceClient>();
        registry.Register<IActorRelationTypeApiServiceClient, ActorRelationTypeApiServiceClient>();
          
        // Layout, layout-group and layout-role clients. Since these calls only map types, each
        // class's constructor arguments must be available from the same container when one of its
        // keys is requested.
        registry.Register<IWebClient<ILayoutApiServiceAsyncClient>, LayoutApiServiceClient>();
        registry.Register<ILayoutApiServiceAsyncClient, LayoutApiServiceClient>();
          
        registry.Register<IWebClient<ILayoutApiServiceClient>, LayoutApiServiceClient>();
        registry.Register<ILayoutApiServiceClient, LayoutApiServiceClient>();
          
        registry.Register<IWebClient<ILayoutGroupApiServiceAsyncClient>, LayoutGroupApiServiceClient>();
        registry.Register<ILayoutGroupApiServiceAsyncClient, LayoutGroupApiServiceClient>();
          
        registry.Register<IWebClient<ILayoutGroupApiServiceClient>, LayoutGroupApiServiceClient>();
        registry.Register<ILayoutGroupApiServiceClient, LayoutGroupApiServiceClient>();
          
        registry.Register<IWebClient<ILayoutRoleApiServiceAsyncClient>, LayoutRoleApiServiceClient>();
        registry.Register<ILayoutRoleApiServiceAsyncClient, LayoutRoleApiServiceClient>();
          
        registry.Register<IWebClient<ILayoutRoleApiServiceClient>, LayoutRoleApiServiceClient>();
        registry.Register<ILayoutRoleApiServiceClient, LayoutRoleApiServiceClient>();
          
        registry.Register<IWebClient<IRelatedActorFieldApiServiceAsyncClient>, RelatedActorFieldApiServiceClient>();
        registry.Register<IRelatedActorFieldApiServiceAsyncClient, RelatedActorFieldApiServiceClient>();
          
        registry.Register<IWebClient<IRelatedActorFieldApiServiceClient>, RelatedActorFieldApiServiceClient>();
        registry.Register<IRelatedActorFieldApiServiceClient, RelatedActorFieldApiServiceClient>();
          
        // Role client. It is distinct from RoleGridLayoutApiServiceClient and
        // RoleInfoApiServiceClient further down; each is bound only to its own interfaces.
        registry.Register<IWebClient<IRoleApiServiceAsyncClient>, RoleApiServiceClient>();
        registry.Register<IRoleApiServiceAsyncClient, RoleApiServiceClient>();
          
        registry.Register<IWebClient<IRoleApiServiceClient>, RoleApiServiceClient>();
        registry.Register<IRoleApiServiceClient, RoleApiServiceClient>();
          
        registry.Register<IWebClient<IUserReferenceApiServiceAsyncClient>, UserReferenceApiServiceClient>();
        registry.Register<IUserReferenceApiServiceAsyncClient, UserReferenceApiServiceClient>();
          
        registry.Register<IWebClient<IUserReferenceApiServiceClient>, UserReferenceApiServiceClient>();
        registry.Register<IUserReferenceApiServiceClient, UserReferenceApiServiceClient>();
          
        registry.Register<IWebClient<IActorDataExistenceApiServiceAsyncClient>, ActorDataExistenceApiServiceClient>();
        registry.Register<IActorDataExistenceApiServiceAsyncClient, ActorDataExistenceApiServiceClient>();
          
        registry.Register<IWebClient<IActorDataExistenceApiServiceClient>, ActorDataExistenceApiServiceClient>();
        registry.Register<IActorDataExistenceApiServiceClient, ActorDataExistenceApiServiceClient>();
          
        // EAV field client, followed by the EAV field-tag client. ActorFieldApiServiceClient near
        // the end also returns IDataField from the EavFields contract, but it is registered
        // separately under its own interfaces.
        registry.Register<IWebClient<IActorsEavFieldsApiServiceAsyncClient>, ActorsEavFieldsApiServiceClient>();
        registry.Register<IActorsEavFieldsApiServiceAsyncClient, ActorsEavFieldsApiServiceClient>();
          
        registry.Register<IWebClient<IActorsEavFieldsApiServiceClient>, ActorsEavFieldsApiServiceClient>();
        registry.Register<IActorsEavFieldsApiServiceClient, ActorsEavFieldsApiServiceClient>();
          
        registry.Register<IWebClient<IActorsEavFieldTagApiServiceAsyncClient>, ActorsEavFieldTagApiServiceClient>();
        registry.Register<IActorsEavFieldTagApiServiceAsyncClient, ActorsEavFieldTagApiServiceClient>();
          
        registry.Register<IWebClient<IActorsEavFieldTagApiServiceClient>, ActorsEavFieldTagApiServiceClient>();
        registry.Register<IActorsEavFieldTagApiServiceClient, ActorsEavFieldTagApiServiceClient>();
          
        registry.Register<IWebClient<IActorNumberSeriesApiServiceAsyncClient>, ActorNumberSeriesApiServiceClient>();
        registry.Register<IActorNumberSeriesApiServiceAsyncClient, ActorNumberSeriesApiServiceClient>();
          
        registry.Register<IWebClient<IActorNumberSeriesApiServiceClient>, ActorNumberSeriesApiServiceClient>();
        registry.Register<IActorNumberSeriesApiServiceClient, ActorNumberSeriesApiServiceClient>();
          
        registry.Register<IWebClient<IPredefinedFieldApiServiceAsyncClient>, PredefinedFieldApiServiceClient>();
        registry.Register<IPredefinedFieldApiServiceAsyncClient, PredefinedFieldApiServiceClient>();
          
        registry.Register<IWebClient<IPredefinedFieldApiServiceClient>, PredefinedFieldApiServiceClient>();
        registry.Register<IPredefinedFieldApiServiceClient, PredefinedFieldApiServiceClient>();
          
        // This client has the longest interface names in the module, but the block is unchanged:
        // the async pair comes before the sync pair.
        registry.Register<IWebClient<IRepresentativeOfOrganizationalUnitApiServiceAsyncClient>, RepresentativeOfOrganizationalUnitApiServiceClient>();
        registry.Register<IRepresentativeOfOrganizationalUnitApiServiceAsyncClient, RepresentativeOfOrganizationalUnitApiServiceClient>();
          
        registry.Register<IWebClient<IRepresentativeOfOrganizationalUnitApiServiceClient>, RepresentativeOfOrganizationalUnitApiServiceClient>();
        registry.Register<IRepresentativeOfOrganizationalUnitApiServiceClient, RepresentativeOfOrganizationalUnitApiServiceClient>();
          
        registry.Register<IWebClient<IRoleGridLayoutApiServiceAsyncClient>, RoleGridLayoutApiServiceClient>();
        registry.Register<IRoleGridLayoutApiServiceAsyncClient, RoleGridLayoutApiServiceClient>();
          
        registry.Register<IWebClient<IRoleGridLayoutApiServiceClient>, RoleGridLayoutApiServiceClient>();
        registry.Register<IRoleGridLayoutApiServiceClient, RoleGridLayoutApiServiceClient>();
          
        // RoleInfoApiServiceClient posts each of its operations to the actors/roleInfo group. Its
        // lookups can be reached through either interface registered here.
        registry.Register<IWebClient<IRoleInfoApiServiceAsyncClient>, RoleInfoApiServiceClient>();
        registry.Register<IRoleInfoApiServiceAsyncClient, RoleInfoApiServiceClient>();
          
        registry.Register<IWebClient<IRoleInfoApiServiceClient>, RoleInfoApiServiceClient>();
        registry.Register<IRoleInfoApiServiceClient, RoleInfoApiServiceClient>();

        // Its constructor takes WebClientConfiguration, ILog<ActorFieldApiServiceClient> and
        // IHttpSender, so the container must be able to supply these when any of the four keys is
        // resolved. The RoleInfo and SeldatixSyncedActors client constructors need the same three
        // kinds of argument.
        registry.Register<IWebClient<IActorFieldApiServiceAsyncClient>, ActorFieldApiServiceClient>();
        registry.Register<IActorFieldApiServiceAsyncClient, ActorFieldApiServiceClient>();
          
        registry.Register<IWebClient<IActorFieldApiServiceClient>, ActorFieldApiServiceClient>();
        registry.Register<IActorFieldApiServiceClient, ActorFieldApiServiceClient>();

        // This client maps between debtor ids and user ids through the actors/seldatixSyncedActors
        // operations.
        registry.Register<IWebClient<ISeldatixSyncedActorsApiServiceAsyncClient>, SeldatixSyncedActorsApiServiceClient>();
        registry.Register<ISeldatixSyncedActorsApiServiceAsyncClient, SeldatixSyncedActorsApiServiceClient>();

        // Last sync pair. A new client is added by copying a four-line block like this one with
        // its own interface and class names.
        registry.Register<IWebClient<ISeldatixSyncedActorsApiServiceClient>, SeldatixSyncedActorsApiServiceClient>();
        registry.Register<ISeldatixSyncedActorsApiServiceClient, SeldatixSyncedActorsApiServiceClient>();
    }
}
