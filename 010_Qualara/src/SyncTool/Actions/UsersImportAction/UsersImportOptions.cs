/*
 * Carries a users import's settings: the inherited import options plus a DeleteExistingGroups
 * flag.
 */
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.UsersImportAction;
public class UsersImportOptions : BaseOleDbImportOptions
{
    public UsersImportOptions(Model model) : base(model)
    {
    }

    public UsersImportOptions()
    {
    }

    public bool DeleteExistingGroups;
}
