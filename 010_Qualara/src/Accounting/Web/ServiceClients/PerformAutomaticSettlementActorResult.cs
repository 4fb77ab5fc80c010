/*
 * Per-actor outcome of automatic settlement: success flag, error text and an optional
 * organizational unit id.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class PerformAutomaticSettlementActorResult
    {
        public int ActorId { get; set; }
        public string Error { get; set; }
        public bool IsSuccess { get; set; }
        public int? OrganizationalUnitId { get; set; }
    }
}
