/*
 * Bank account data as BIC, currency code and IBAN strings.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class IbanRequisites
{
	public string Bic { get; set; }

	public string CurrencyCode { get; set; }

	public string Iban { get; set; }
}
