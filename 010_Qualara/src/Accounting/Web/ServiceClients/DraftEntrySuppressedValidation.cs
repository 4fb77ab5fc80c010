/*
 * Holds one flag that switches off the default actor account validation for an entry.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DraftEntrySuppressedValidation
{
    public bool IsDefaultActorAccountSuppressed { get; set; }
}
