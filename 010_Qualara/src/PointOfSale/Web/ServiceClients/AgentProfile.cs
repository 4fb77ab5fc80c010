/*
 * Snapshot of an agent profile: its cash register and register state, workstation and tenant. It
 * also has flags for the enabled payment providers, a local Android profile, an existing physical
 * agent and a receipt printer disabled by settings.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class AgentProfile
    {
        public CashRegister CashRegister { get; set; }
        public AgentCashRegisterState CashRegisterState { get; set; }
        public string DisplayName { get; set; }
        public int Id { get; set; }
        public bool IsFlatpayEnabled { get; set; }
        public bool IsLocalAndroidProfile { get; set; }
        public bool IsPhysicalAgentExists { get; set; }
        public bool IsReceiptPrinterDisabledBySettings { get; set; }
        public bool IsStripeEnabled { get; set; }
        public bool IsWorldlineEnabled { get; set; }
        public string TenantName { get; set; }
        public string WorkstationDisplaName { get; set; }
        public int WorkstationId { get; set; }
    }
}
