/*
 * Base for actor imports: sets up the role and field API clients, loads the EAV and related-actor
 * fields of the chosen roles, then maps step settings onto import options. Initialize must run
 * before InitializeActorFields, which calls RoleApiServiceClient. InitializeActorFields must run
 * before PrepareSync, which looks attributes up in _actorFields. The field lists are state shared
 * by those calls and are replaced on each InitializeActorFields call.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Exceptions;

namespace Qualara.SyncTool.Actions.BaseActorImportAction {
    public abstract class BaseActorImportAction : BaseImportAction {
        public const string AttributePrefix = "Attribute";
        /// <summary>
        /// Begins with "Related", not with AttributePrefix, so PrepareSync's attribute match skips
        /// columns with this prefix.
        /// </summary>
        public const string RelatedActorPrefix = "RelatedActorAttribute";
        /// <summary>
        /// Start empty so PrepareSync finds no attributes instead of failing if fields were never
        /// loaded; _nonEavFiles stays null until InitializeActorFields runs.
        /// </summary>
        protected IEnumerable<EavField> _actorFields = new List<EavField>();
        protected List<IDataField> _nonEavFiles;
        protected IEnumerable<RelatedActorField> _relatedActorFields = new List<RelatedActorField>();


        protected BaseActorImportAction(string identifierName, ModelController modelController) : base(
            identifierName, modelController) {
            IdentifierName = identifierName;
            SupportCompare = true;
            SupportSqlInput = true;
            SupportImport = true;
            SupportCompare = true;
            SupportFtp = false;
            SupportExport = false;
        }

        public IRoleApiServiceClient RoleApiServiceClient { get; private set; }
        public IActorFieldApiServiceClient ActorFieldApiServiceClient { get; private set; }

        /// <summary>
        /// Each column named AttributeX that is mapped to a source gets the Id of the EAV field
        /// whose SystemName is X, so AttributeColor finds field Color, and that mapping's
        /// AllowUpdate flag is recorded for the field. SingleOrDefault throws if two loaded fields
        /// share a system name, and Dictionary.Add throws if two mappings resolve to the same
        /// field.
        /// </summary>
        protected void PrepareSync(BaseActorImportOptions options) {
            var step = Model.Settings.ActiveStepSettings;

            options.CustomerFieldsAllowUpdate.Clear();
            foreach (DestinationSourceMapping map in step.DestinationSourceMappings) {
                if (map.DestinationColumn.StartsWith(AttributePrefix) && map.IsMappedToSource()) {
                    string attributeName = map.DestinationColumn.Replace(AttributePrefix, "");
                    var eavField = _actorFields.SingleOrDefault(pa => pa.SystemName == attributeName);
                    if (eavField != null) {
                        map.AttributeId = eavField.Id;
                        options.CustomerFieldsAllowUpdate.Add(eavField, map.AllowUpdate);
                    }
                }
            }

            // Only parameters named exactly AllowCreate, AllowUpdate or ProcessAllInOneBatch are
            // read; any other name is ignored.
            foreach (ParameterInfo parameter in step.Parameters) {
                switch (parameter.ParameterName) {
                    case nameof(options.AllowCreate):
                        options.AllowCreate = GetBooleanParameterValue(parameter);
                        break;
                    case nameof(options.AllowUpdate):
                        options.AllowUpdate = GetBooleanParameterValue(parameter);
                        break;
                    case nameof(options.ProcessAllInOneBatch):
                        options.ProcessAllInOneBatch = GetBooleanParameterValue(parameter);
                        break;
                }
            }

            options.CustomerFieldsAllowUpdate.Clear();
            foreach (DestinationSourceMapping map in step.DestinationSourceMappings) {
                if (map.DestinationColumn.StartsWith(AttributePrefix) && map.IsMappedToSource()) {
                    string attributeName = map.DestinationColumn.Replace(AttributePrefix, "");
                    var eavField = _actorFields.SingleOrDefault(pa => pa.SystemName == attributeName);
                    if (eavField != null) {
                        map.AttributeId = eavField.Id;
                        options.CustomerFieldsAllowUpdate.Add(eavField, map.AllowUpdate);
                    }
                }
            }
        }

        /// <summary>
        /// The casts throw InvalidCastException for a container that is not an
        /// IQualaraAppContainer.
        /// </summary>
        protected override void Initialize() {
            base.Initialize();
            RoleApiServiceClient = ((IQualaraAppContainer) AppContainer).Resolve<IRoleApiServiceClient>();
            ActorFieldApiServiceClient = ((IQualaraAppContainer) AppContainer).Resolve<IActorFieldApiServiceClient>();
        }

        /// <summary>
        /// Each main role is fetched by system name. The response is unwrapped to a result,
        /// checked, then unwrapped again to the role. If a lookup fails, the method returns with
        /// the EAV and related-actor lists just reset to empty.
        /// </summary>
        protected void InitializeActorFields(string[] mainRoles, string[] notSupportedAttributeFields) {
            var roles = new List<Role>();
            var relatedRoles = new List<Role>();
            _actorFields = new List<EavField>();
            _relatedActorFields = new List<RelatedActorField>();

            foreach (var roleSystemName in mainRoles) {
                var roleResult = RoleApiServiceClient
                    .GetRoleBySystemName(new GetRoleBySystemNameRequest { SystemName = roleSystemName })
                    .UnwrapValue();

                if (!roleResult.IsSuccess()) return;

                var role = roleResult.UnwrapValue();

                var subRoles = role.RelatedRoles;
                relatedRoles.AddRange(subRoles);
                roles.Add(role);
            }

            // Fields from main and related roles are flattened and de-duplicated by Id, keeping
            // the first: if roles A and B both hold field 5, it appears once.
            var allFields = roles
                .Union(relatedRoles)
                .SelectMany(relatedRole => relatedRole.Fields)
                .Select(roleFields => roleFields.Field)
                .GroupBy(field => field.Id)
                .Select(grp => grp.First())
                .ToList();

            var actorFields = allFields.OfType<EavField>().ToList();
            _relatedActorFields = allFields.OfType<RelatedActorField>().ToList();
            _nonEavFiles = allFields.Except(actorFields).ToList();
            // Where is deferred, so the filter against notSupportedAttributeFields runs again on
            // each enumeration of _actorFields.
            _actorFields = actorFields.Where(af => !notSupportedAttributeFields.Contains(af.SystemName));
        }

        /// <summary>
        /// Spaces become underscores before base validation, so "Customer No" reaches the base as
        /// "Customer_No"; a null identifier throws here.
        /// </summary>
        public override string GetValidatedIdentifier(string identifier) {
            identifier = identifier.Replace(' ', '_');
            return base.GetValidatedIdentifier(identifier);
        }
    }
}
