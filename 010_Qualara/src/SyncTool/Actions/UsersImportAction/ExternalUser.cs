/*
 * Plain record of one user row read from an external source: names, organizational unit, password,
 * email and up to three group names.
 */
namespace Qualara.SyncTool.Actions.UsersImportAction
{
    public class ExternalUser
    {
        #region Public Fields

        public string Name;
        public string DisplayName;
        public string OrganizationalUnit;
        public string Pwd;
        public string Email;
        public string Group1;
        public string Group2;
        public string Group3;


        #endregion Public Fields
    }
}
