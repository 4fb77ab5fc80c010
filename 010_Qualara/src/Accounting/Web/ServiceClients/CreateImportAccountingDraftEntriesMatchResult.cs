/*
 * Result type that declares no members, so its instances carry no data.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateImportAccountingDraftEntriesMatchResult
    {

    }
}
