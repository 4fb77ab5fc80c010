/*
 * Pairs an account number with its registration number; both are non-nullable strings.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BankAccountNumber
{
    public string AccountNumber { get; set; }

    public string RegistrationNumber { get; set; }
}
