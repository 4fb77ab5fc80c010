/*
 * Holds the same two fields as BankAccountNumber, but either may be null.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BankAccountPaymentDetails
{
    public string? AccountNumber { get; set; }

    public string? RegistrationNumber { get; set; }
}
