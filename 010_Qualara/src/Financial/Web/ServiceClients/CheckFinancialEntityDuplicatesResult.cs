/*
 * Result with a duplicate flag, a nullable duplicate entity id and a DuplicationKind.
 */
namespace Qualara.Financial.Web.ServiceClients;
public class CheckFinancialEntityDuplicatesResult
{
    public bool DuplicateDetected { get; set; }
    public int? DuplicateEntityId {get;set;}
    public DuplicationKind DuplicationKind { get; set; }

}
