/*
 * Carries the change details for one user: an optional new organizational unit and the group ids
 * to add and to remove.
 */
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.UsersImportAction
{
    public class UsersModificationsInfo : BaseModificationInfo
    {
        #region Public Properties

        public int? NewOrganizationalUnitId { get; set; }

        public List<int> GroupIdsToBeAdded = new List<int>();
        public List<int> GroupIdsToBeRemoved = new List<int>();

        #endregion Public Properties
    }
}
