/*
 * Payment option validation outcomes: Valid 1, InvalidAccounts 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum PaymentOptionValidationResultKind
{
    Valid = 1,
    InvalidAccounts,
}
