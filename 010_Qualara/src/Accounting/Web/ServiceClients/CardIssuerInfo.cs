/*
 * Compact card issuer view: id, name, organizational unit id and an optional financial account.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
	public class CardIssuerInfo
    {
        public FinancialAccount? FinancialAccount { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int OrganizationalUnitId { get; set; }
    }
}
