/*
 * Imports actors with a column set that depends on the Role step parameter. Column discovery loads
 * the actor fields for that role. It then lists the prefixed attribute and related-actor columns
 * and adds fixed column groups for each recognised predefined field. ProcessInternal copies the
 * Role and IdentifierField parameters into the options and runs ActorsImport. FetchDataStart
 * clears the columns-fetched flag and rebuilds the destination-source mapping, so the columns can
 * be worked out again.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Actors.Web.ServiceClients;
using Qualara.SyncTool.Actions.BaseActorImportAction;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using System.Data;

namespace Qualara.SyncTool.Actions.ActorsImportAction
{
    public class ActorsImportAction : BaseActorImportAction.BaseActorImportAction
    {
        /// <summary>
        /// The switch in ProcessInternal matches the literals "Role" and "IdentifierField". These
        /// public fields must therefore keep those values, or the parameters would no longer be
        /// copied.
        /// </summary>
        public string Role = "Role";
        public string IdentifierField = "IdentifierField";

        public override string ActionName { get; } = "Actors";

        public ActorsImportAction(ModelController modelController) : base(BaseActorImportSupportedColumns.Identifier, modelController)
        {
        }

        public override string GetLocalizedActionName()
            => Resource.ActionActors;

        public override List<ParameterInfo> GetParameters()
        {
            // The two actor-specific parameters are appended after those of the base action.
            var parameters = base.GetParameters();

            parameters.Add(new ParameterInfo() { ParameterName = Role });
            parameters.Add(new ParameterInfo() { ParameterName = IdentifierField });

            return parameters;
        }

        protected override List<string> GetIdentifierColumns()
        {
            Init();

            var identifierColumns = new string[] { BaseActorImportSupportedColumns.Identifier };
            return identifierColumns.ToList();
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            var roleAttribute = Model.Settings.ActiveStepSettings.GetParameterValue(Role);
            // With no role there are no fields to offer, so an error is recorded and an empty
            // column list is returned.
            if (string.IsNullOrEmpty(roleAttribute))
            {
                Model.AddError(Resource.ErrRoleEmpty);
                return new List<string>();
            }

            // The role is passed in, and no second set is given, before the field collections
            // below are read.
            InitializeActorFields([roleAttribute], []);

            // Column names are the prefix followed by the field's system name. An attribute field
            // named Color becomes AttributePrefix followed by Color.
            var result = _actorFields.Select(af => AttributePrefix + af.SystemName).ToList();
            result.AddRange(_relatedActorFields.Select(raf => RelatedActorPrefix + raf.SystemName));

            var nonIdentifierColumns = result.ToList();

            var emailColumns = new[] { BaseActorImportSupportedColumns.Email, BaseActorImportSupportedColumns.InvoiceEmail };
            var addressColumns = new[] { BaseActorImportSupportedColumns.AddressLine1, BaseActorImportSupportedColumns.AddressLine2, BaseActorImportSupportedColumns.ZipCode, BaseActorImportSupportedColumns.City, BaseActorImportSupportedColumns.Country };
            var phoneColumns = new[] { BaseActorImportSupportedColumns.Phone, BaseActorImportSupportedColumns.Fax, BaseActorImportSupportedColumns.Mobile };

            // Each recognised predefined field adds its fixed columns: one for first name, last
            // name or web, five for addresses, three for phones and two for emails. Any other
            // field adds nothing.
            foreach (IDataField nonEavField in _nonEavFiles)
            {
                if (nonEavField is PredefinedField { PredefinedFieldId: PredefinedFieldId.PersonFirstName })
                {
                    nonIdentifierColumns.Add(BaseActorImportSupportedColumns.FirstName);
                }

                if (nonEavField is PredefinedField { PredefinedFieldId: PredefinedFieldId.PersonLastName })
                {
                    nonIdentifierColumns.Add(BaseActorImportSupportedColumns.LastName);
                }

                if (nonEavField is PredefinedField { PredefinedFieldId: PredefinedFieldId.WebAddresses })
                {
                    nonIdentifierColumns.Add(BaseActorImportSupportedColumns.Web);
                }

                if (nonEavField is PredefinedField { PredefinedFieldId: PredefinedFieldId.Addresses })
                {
                    nonIdentifierColumns.AddRange(addressColumns);
                }

                if (nonEavField is PredefinedField { PredefinedFieldId: PredefinedFieldId.Phones })
                {
                    nonIdentifierColumns.AddRange(phoneColumns);
                }

                if (nonEavField is PredefinedField { PredefinedFieldId: PredefinedFieldId.Emails })
                {
                    nonIdentifierColumns.AddRange(emailColumns);
                }
            }

            return nonIdentifierColumns;
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // The identifier column is excluded, so it cannot be marked for updating.
            return GetColumns().Where(col => col != BaseActorImportSupportedColumns.Identifier).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            var actorsImportOptions = new BaseActorImportAction.BaseActorImportOptions();
            var stepSettings = Model.Settings.ActiveStepSettings;
            // The options are prepared before the Role and IdentifierField parameters are copied
            // onto them.
            PrepareSync(actorsImportOptions);

            foreach (var parameter in stepSettings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    case "Role":
                        actorsImportOptions.Role = parameter.ParameterValue;
                        break;

                    case "IdentifierField":
                        // The null-forgiving operator passes a null parameter value through
                        // unchecked.
                        actorsImportOptions.IdentifierField = parameter.ParameterValue!;
                        break;
                }
            }

            var actorsImport = new ActorsImport(_modelController, actorsImportOptions);
            actorsImport.Process();
        }

        public override void FetchDataStart()
        {
            _isColumnsFetched = false;
            base.FetchDataStart();
            // The mapping is rebuilt only after the base fetch has run.
            _modelController.BuildDestinationSourceMapping();
        }
    }
}
