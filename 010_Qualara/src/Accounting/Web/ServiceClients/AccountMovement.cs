/*
 * Amounts for one account number, optionally tied to an actor: primo, movements and ultimo amounts
 * as decimals, plus an IsReal flag.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountMovement {
    public int AccountNumber { get; set; }
    public int? ActorId { get; set; }
    public bool IsReal { get; set; }
    public decimal MovementsAmount { get; set; }
    public decimal PrimoAmount { get; set; }
    public decimal UltimoAmount { get; set; }
}
