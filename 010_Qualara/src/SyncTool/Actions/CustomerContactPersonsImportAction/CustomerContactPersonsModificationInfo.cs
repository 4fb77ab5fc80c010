namespace Qualara.SyncTool.Actions.CustomerContactPersonsImportAction;


using Qualara.SyncTool.Sync.BaseClasses;

/// <summary>The modification info of the contact-person import.</summary>
public class CustomerContactPersonsModificationInfo : BaseModificationInfo
{
    /// <summary>The contact persons to create and to update.</summary>
    public ContactPersonPlan Plan { get; set; }
}
