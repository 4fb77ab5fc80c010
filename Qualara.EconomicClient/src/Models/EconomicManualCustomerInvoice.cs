/*
 * Manual customer invoice entry with only the inherited self URL.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicManualCustomerInvoice : EconomicEntity
{
}
