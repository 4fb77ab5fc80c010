/*
 * Same three strings as IbanRequisites, held in a separate type.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class IbanRequisitesSource
{
	public string Bic { get; set; }

	public string CurrencyCode { get; set; }

	public string Iban { get; set; }
}
