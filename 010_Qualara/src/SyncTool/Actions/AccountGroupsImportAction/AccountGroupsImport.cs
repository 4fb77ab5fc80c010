/*
 * Synchronises account groups read from an OLE DB query with the account-group API, matching the
 * two sides by system name. The overrides here are the hooks of the generic base import.
 * GetSourceList reads and trims the rows, and GetDestinationList loads the existing groups of the
 * organizational unit. The create, update and delete methods then call the API. Only the display
 * name stored under the "da" culture resource is compared and written. Each persistence method
 * puts the error from a failed API response into an OperationResult.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.AccountGroupsImportAction
{
    public class AccountGroupsImport : BaseEntityImportV2<ExternalAccountGroup, AccountGroup, BaseModificationInfo,
        BaseOleDbImportOptions>
    {
        //Culture code used for the secondary (language-specific) display name resource
        private const string DisplayNameCultureName = "da";

        /// <summary>
        /// Resolved from the container in the constructor and used for every read and write below.
        /// </summary>
        private readonly IAccountGroupApiServiceClient _accountGroupApi;

        public AccountGroupsImport(ModelController modelController, BaseOleDbImportOptions importOptions) : base(modelController, importOptions)
        {
            _accountGroupApi = AppContainer.Resolve<IAccountGroupApiServiceClient>();
        }

        /// <summary>
        /// The source key is the trimmed system name, which the reader below sets to "" when the
        /// column is null.
        /// </summary>
        protected override string GetSourceIdentifier(ExternalAccountGroup src)
        {
            return src.SystemName;
        }

        /// <summary>
        /// Nullable, unlike the source key, because the destination system name may be absent.
        /// </summary>
        protected override string? GetDestinationIdentifier(AccountGroup dest)
        {
            return dest.SystemName;
        }

        protected override Dictionary<string, ExternalAccountGroup> GetSourceList(out bool moreRows, HashSet<string>? allIdentifiersInSource)
        {
            // The mapper reads columns named after the properties, trims them and turns null into
            // "". It returns false for a blank system name, so a value of "  " trims to "" and
            // yields false.
            var sourceList = _oleDbDataRetriever.Process(
                (reader, row) =>
                {
                    row.SystemName = reader.GetStringOrNull(nameof(ExternalAccountGroup.SystemName))?.Trim() ?? "";
                    row.DisplayName = reader.GetStringOrNull(nameof(ExternalAccountGroup.DisplayName))?.Trim() ?? "";

                    return !string.IsNullOrWhiteSpace(row.SystemName);
                }, out moreRows);

            // ToDictionary below throws ArgumentException when two rows share a system name, so
            // this step has to leave the names unique.
            sourceList = RemoveDuplicates(sourceList, allIdentifiersInSource);

            return sourceList.ToDictionary(GetSourceIdentifier, row => row);
        }

        protected override IList<AccountGroup> GetDestinationList(HashSet<string> identifiersToFetch)
        {
            // Loads every account group of the organizational unit through AccountGroupPaging and
            // materialises the sequence into a list.
            var accountGroups = AccountGroupPaging.FetchAll(_accountGroupApi, OrganizationalUnitId);
            return accountGroups.ToList();
        }

        protected override void GetModificationInfo(ExternalAccountGroup source, AccountGroup destination, BaseModificationInfo modificationModel)
        {
            // This is null when the group has no resource for the "da" culture.
            var destDisplayName = destination.AccountGroupResources
                .FirstOrDefault(it => it.CultureName == DisplayNameCultureName)?.DisplayName;

            modificationModel.AddModificationInfo("DisplayName", source.DisplayName, destDisplayName);
        }

        protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalAccountGroup> sources)
        {
            // Keyed by system name, with one entry per source. A successful create leaves its
            // entry empty.
            var operationResult = new Dictionary<string, OperationResult>();
            foreach (var source in sources)
            {
                var destResult = new OperationResult();
                // The entry is registered before the API call, so a source whose create fails
                // still has a result.
                operationResult[source.SystemName] = destResult;

                // The display name is sent in the create command itself, as a model update for the
                // "da" resource.
                var createCommand = new CreateAccountGroupCommand()
                {
                    SystemName = source.SystemName,
                    OrganizationalUnitId = OrganizationalUnitId.ToOptional(),
                    ModelUpdates = [CreateDisplayNameModelUpdate(source)]
                };

                var response = _accountGroupApi.CreateAccountGroup(createCommand);
                // Only a non-null error is recorded. A failed response without an error leaves the
                // entry empty.
                if (response.IsFailed)
                {
                    var error = response.ErrorOrValue.Error;
                    if (error != null)
                    {
                        destResult.Add(error);
                    }
                }
            }

            return operationResult;
        }

        protected override OperationResult PersistUpdated(BaseModificationInfo modificationModel, ExternalAccountGroup source, AccountGroup destination)
        {
            var result = new OperationResult();

            // When the display name is not modified, no API call is made and the result is marked
            // skipped.
            if (!modificationModel.IsFieldModified("DisplayName"))
            {
                result.Skipped = true;
                return result;
            }

            // The update carries only the display-name resource, so no other field of the group is
            // sent.
            var modelUpdates = new List<IModelUpdateContract<AccountGroup>>() { CreateDisplayNameModelUpdate(source) };

            var updateCommand = new UpdateAccountGroupCommand()
            {
                EntityId = destination.Id,
                ModelUpdates = modelUpdates
            };
            var response = _accountGroupApi.UpdateAccountGroup(updateCommand);
            if (response.IsFailed)
            {
                var error = response.ErrorOrValue.Error;
                if (error != null) result.Add(error);
            }

            return result;
        }

        protected override OperationResult Delete(AccountGroup destination)
        {
            var result = new OperationResult();

            var response = _accountGroupApi.DeleteAccountGroup(new DeleteAccountGroupCommand() { AccountGroupId = destination.Id });
            // After a failure the delete result code is never read.
            if (response.IsFailed)
            {
                var error = response.ErrorOrValue.Error;
                if (error != null) result.Add(error);

                return result;
            }

            // This is reached only when the response did not fail.
            var res = response.UnwrapValue();

            // In-use and missing groups become warnings, not errors. Success, and any code not
            // listed, leave the result empty.
            switch (res)
            {
                case Core.Contract.Api.Response.Result.DeleteResultCode.EntityInUse:
                    result.Warnings.Add($"Account group '{destination.SystemName}' is in use (accounts are still linked, or it is a system group) — not deleted.");
                    break;
                case Core.Contract.Api.Response.Result.DeleteResultCode.EntityNotExists:
                    result.Warnings.Add($"Account group '{destination.SystemName}' no longer exists — nothing to delete.");
                    break;
                case Core.Contract.Api.Response.Result.DeleteResultCode.Success:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Shared by create and update, so both write the display name to the same culture.
        /// </summary>
        private static AccountGroupResourceModelUpdate CreateDisplayNameModelUpdate(ExternalAccountGroup source)
        {
            return new AccountGroupResourceModelUpdate
            {
                CultureName = DisplayNameCultureName,
                DisplayName = source.DisplayName
            };
        }
    }
}
