/*
 * Imports users from a tabular source into the user service. Rows become ExternalUser objects
 * keyed by Name, are matched to existing users by name, are compared field by field, and are then
 * created or updated along with group memberships. Init loads all groups once. GetDestinationList
 * caches all users on its first call and reloads memberships for the current batch into
 * _userGroupMembersShips, which GetModificationInfo then reads. New and updated users share
 * GetModelUpdates and ProcessMemberShip, so group additions happen only after the create or update
 * call succeeds.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Qualara.Security.Web.ServiceClients;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Qualara.SyncTool.Actions.UsersImportAction;

public class UsersImport : BaseEntityImportV2<ExternalUser, User, UsersModificationsInfo, UsersImportOptions>
{
    public UsersImport(ModelController modelController, UsersImportOptions importOptions) : base(modelController, importOptions)
    {
    }

    private IUserApiServiceClient _userApiServiceClient;
    private IGroupApiServiceClient _groupApiServiceClient;
    private IMembershipApiServiceClient _membershipApi;

    /// <summary>
    /// Every group, loaded once in Init; source group names are matched against this list.
    /// </summary>
    private IList<Group> _groups;
    /// <summary>
    /// Memberships of the users in the last batch fetched by GetDestinationList, keyed by user id;
    /// each call replaces the whole dictionary.
    /// </summary>
    private Dictionary<int, List<Membership>> _userGroupMembersShips;
    /// <summary>
    /// All users in the service, fetched on the first GetDestinationList call and reused after
    /// that.
    /// </summary>
    private IList<User> _destinationUsers;



    protected override void Init()
    {
        base.Init();
        _userApiServiceClient = AppContainer.Resolve<IUserApiServiceClient>();
        _groupApiServiceClient = AppContainer.Resolve<IGroupApiServiceClient>();
        _membershipApi = AppContainer.Resolve<IMembershipApiServiceClient>();
        // Groups are loaded only once, so a group created while the import runs is not found by
        // AddModificationInfoForGroup.
        _groups = _groupApiServiceClient.GetGroups(new()).UnwrapValue();
    }

    protected override Dictionary<string, ExternalUser> GetSourceList(out bool moreRows,
        HashSet<string> allIdentifiersInSource)
    {
        moreRows = false;
        // The callback fills one ExternalUser per row and reports false when the row has no Name.
        var srcList = _oleDbDataRetriever.Process<ExternalUser>((IDataRecord reader, ExternalUser externalUser) =>
        {
            externalUser.Name = reader.GetStringOrNull(UsersImportAction.Name);
            externalUser.DisplayName = reader.GetStringOrNull(UsersImportAction.DisplayName);
            externalUser.Pwd = reader.GetStringOrNull(UsersImportAction.Pwd);
            externalUser.Email = reader.GetStringOrNull(UsersImportAction.Email);
            // A row without an organizational unit gets OrganizationalUnitDisplayName.
            externalUser.OrganizationalUnit = reader.GetStringOrNull(UsersImportAction.OrganizationalUnit)
                                              ?? OrganizationalUnitDisplayName;

            externalUser.Group1 = reader.GetStringOrNull(UsersImportAction.Group1);
            externalUser.Group2 = reader.GetStringOrNull(UsersImportAction.Group2);
            externalUser.Group3 = reader.GetStringOrNull(UsersImportAction.Group3);
            return !string.IsNullOrEmpty(externalUser.Name);
        }, out moreRows);
        // The result is keyed by Name, the same value GetSourceIdentifier returns.
        return RemoveDuplicates(srcList, allIdentifiersInSource).ToDictionary(sl => sl.Name, sl => sl);
    }

    protected override IList<User> GetDestinationList(HashSet<string> identifiersToFetch)
    {
        if (_destinationUsers == null)
        {
            _destinationUsers = _userApiServiceClient.GetAllUsers(new()).UnwrapValue();
        }
        // Filters the cached list to the requested names, using the comparer of
        // identifiersToFetch.
        var allUsers = _destinationUsers.Where(usr => identifiersToFetch.Contains(usr.Name)).ToList();


        var userIds = allUsers.ToList(dest => dest.Id);

        // Memberships are fetched only for this batch's user ids and grouped by trustee id, so a
        // user with no memberships has no entry.
        var trusteeMemberShips = _membershipApi.GetTrusteeMemberships(new()
        {
            Ids = Optional.New((IList<int>)userIds)
        }).UnwrapValue();
        _userGroupMembersShips = trusteeMemberShips.GroupBy(ms => ms.Trustee.Id)
            .ToDictionary(grp => grp.Key, grp => grp.ToList());

        return allUsers;
    }

    protected override string GetDestinationIdentifier(User dest) => dest.Name;
    protected override string GetSourceIdentifier(ExternalUser src) => src.Name;


    public void AddModificationInfoForGroup(string sourceGroupFieldName,
        string sourceGroupValue,
        UsersModificationsInfo baseModificationInfo,
        List<Membership> userMemberships,
        List<int> groupsIdToBeAdded)
    {
        // An empty group column adds nothing and raises no warning.
        if (string.IsNullOrEmpty(sourceGroupValue))
        {
            return;
        }

        // Group names match ignoring case under the current culture, unlike organizational units
        // in GetModificationInfo, which must match exactly.
        var sourceGroup = _groups.FirstOrDefault(grp => grp.Name.Equals(sourceGroupValue,
            StringComparison.CurrentCultureIgnoreCase));

        if (sourceGroup == null)
        {
            baseModificationInfo.AddWarning(string.Format(Resource.WarnGroupNotFound, sourceGroupValue));
            return;
        }

        // The user's current value for this column is the display name of their membership in the
        // same group, or null if they are not a member or are new.
        var existingMembership = userMemberships?.FirstOrDefault(membership => membership?.Group.Id ==
                                                                               sourceGroup.Id);


        // The group id is queued only when AddModificationInfo returns true; ProcessMemberShip
        // later adds one membership per queued id.
        if (baseModificationInfo.AddModificationInfo(sourceGroupFieldName,
                sourceGroup.DisplayName,
                existingMembership?.Group?.DisplayName))
        {
            baseModificationInfo.GroupIdsToBeAdded.Add(sourceGroup.Id);
        }
    }


    protected override void GetNewValues(ExternalUser source, UsersModificationsInfo baseModificationInfo)
    {
        // Records each source column as a new value, on top of what the base records.
        base.GetNewValues(source, baseModificationInfo);
        baseModificationInfo.AddNewInfo(UsersImportAction.Name, source.Name);
        baseModificationInfo.AddNewInfo(UsersImportAction.DisplayName, source.DisplayName);
        baseModificationInfo.AddNewInfo(UsersImportAction.OrganizationalUnit, source.OrganizationalUnit);
        baseModificationInfo.AddNewInfo(UsersImportAction.Pwd, source.Pwd);
        baseModificationInfo.AddNewInfo(UsersImportAction.Email, source.Email);
        baseModificationInfo.AddNewInfo(UsersImportAction.Group1, source.Group1);
        baseModificationInfo.AddNewInfo(UsersImportAction.Group2, source.Group2);
        baseModificationInfo.AddNewInfo(UsersImportAction.Group3, source.Group3);
    }

    protected override void GetModificationInfo(ExternalUser source, User destination,
        UsersModificationsInfo baseModificationInfo)
    {
        baseModificationInfo.AddModificationInfo(UsersImportAction.DisplayName, source.DisplayName,
            destination?.DisplayName);

        if (baseModificationInfo.AddModificationInfo(UsersImportAction.OrganizationalUnit, source.OrganizationalUnit,
                destination?.OrganizationalUnit?.DisplayName))
        {
            // The org unit is matched by exact display name; if none matches, a warning is kept
            // and NewOrganizationalUnitId is not set here, so GetModelUpdates sends no org unit
            // id.
            var orgUnitToSet = OrgUnits.FirstOrDefault(orgU => orgU.DisplayName == source.OrganizationalUnit);
            if (orgUnitToSet == null)
            {
                baseModificationInfo.AddWarning(string.Format(Resource.WarnOrgUnitNotFound,
                    source.OrganizationalUnit));
            }
            else
            {
                baseModificationInfo.NewOrganizationalUnitId = orgUnitToSet.Id;
            }
        }

        baseModificationInfo.AddModificationInfo(UsersImportAction.Email, source.Email, destination?.EMail);

        // Memberships come from the last GetDestinationList batch; a new user (null destination)
        // has none, so every named group that exists is compared against null.
        var userMemberships = destination != null && _userGroupMembersShips.TryGetValue(destination.Id, out var ms)
            ? ms
            : null;
        AddModificationInfoForGroup(UsersImportAction.Group1, source.Group1, baseModificationInfo, userMemberships,
            baseModificationInfo.GroupIdsToBeAdded);

        AddModificationInfoForGroup(UsersImportAction.Group2, source.Group2, baseModificationInfo, userMemberships,
            baseModificationInfo.GroupIdsToBeAdded);

        AddModificationInfoForGroup(UsersImportAction.Group3, source.Group3, baseModificationInfo, userMemberships,
            baseModificationInfo.GroupIdsToBeAdded);
    }


    protected override Dictionary<string, OperationResult> PersistNew(IList<ExternalUser> sources)
    {
        var result = new Dictionary<string, OperationResult>();
        foreach (var source in sources)
        {
            var operationResult = new OperationResult();
            result.Add(source.Name, operationResult);

            var modelUpdates = new List<IModelUpdateContract<User>>();
            // The modification info for this name must already exist in _currentModificationInfos,
            // or the indexer throws; the following call then compares each field against a null
            // destination.
            var modInfo = _currentModificationInfos[source.Name];
            GetModificationInfo(source, null, modInfo);
            GetModelUpdates(modInfo, modelUpdates, source);

            // The unit passed here is OrganizationalUnitId; a unit resolved from the row reaches
            // the new user through the ChangeUserModelUpdate in ModelUpdates.
            var resp = _userApiServiceClient.CreateUser(new()
            {
                Name = source.Name,
                DisplayName = source.DisplayName,
                Password = source.Pwd,
                IsPasswordCaseInvensitive = Optional.New(false),
                OrganizationalUnitId = OrganizationalUnitId,
                ModelUpdates = modelUpdates
            });

            // A failed create is recorded against the user's name, and its group memberships are
            // skipped.
            if (resp.IsFailed)
            {
                operationResult.Add(resp.Error);
                continue;
            }

            ProcessMemberShip(resp.UnwrapValue().Id, modInfo);
        }

        return result;
    }


    private void ProcessMemberShip(int userId, UsersModificationsInfo modificationInfo)
    {
        // Only Add operations are built, so memberships the source no longer lists are left in
        // place.
        var operations = new List<MembershipOperation>();
        foreach (var groupId in modificationInfo.GroupIdsToBeAdded)
        {
            operations.Add(new()
            {
                Operation = MembershipOperationType.Add,
                Trustee = new TrusteeReference { Id = userId },
                GroupId = groupId
            });
        }

        // This is called even when no group is queued, and the response goes through EnsureSuccess
        // instead of into an OperationResult.
        _membershipApi.UpdateMembership(new()
        {
            Operations = operations
        }).EnsureSuccess();
    }


    private void GetModelUpdates(UsersModificationsInfo usersModificationsInfo,
        List<IModelUpdateContract<User>> modelUpdates, ExternalUser source)
    {
        // Example: if only the org unit changed, to a unit with id 7, this produces one
        // ChangeUserModelUpdate with DisplayName and EMail null and OrganizationalUnitId 7.
        var displayNameModified = usersModificationsInfo.IsFieldModified(UsersImportAction.DisplayName);
        var emailModified = usersModificationsInfo.IsFieldModified(UsersImportAction.Email);
        if (displayNameModified || emailModified ||
            usersModificationsInfo.IsFieldModified(UsersImportAction.OrganizationalUnit))
        {
            modelUpdates.Add(new ChangeUserModelUpdate
            {
                DisplayName = displayNameModified
                    ? Optional.New(source.DisplayName)
                    : null,
                EMail = emailModified
                    ? Optional.New(source.Email)
                    : null,
                OrganizationalUnitId =
                    usersModificationsInfo.NewOrganizationalUnitId != null
                        ? Optional.New(usersModificationsInfo.NewOrganizationalUnitId.Value)
                        : null,
            });
        }

        // An email change is also sent as a separate SetEmailUserModelUpdate after the change
        // update.
        if (usersModificationsInfo.IsFieldModified(UsersImportAction.Email))
        {
            modelUpdates.Add(new SetEmailUserModelUpdate
            {
                EMail = source.Email
            });
        }
    }

    protected override OperationResult PersistUpdated(UsersModificationsInfo modificationModel,
        ExternalUser source, User destination)
    {
        var result = new OperationResult();
        var modelUpdates = new List<IModelUpdateContract<User>>();

        GetModelUpdates(modificationModel, modelUpdates, source);

        // Only the fields found modified are sent, and the user is identified by destination.Id.
        var resp = _userApiServiceClient.UpdateUser(new()
        {
            EntityId = destination.Id,
            ModelUpdates = modelUpdates
        });

        // On failure the memberships are not touched, and the error is returned in the result.
        if (resp.IsFailed)
        {
            result.Add(resp.Error);
            return result;
        }

        ProcessMemberShip(destination.Id, modificationModel);
        return result;
    }
}
