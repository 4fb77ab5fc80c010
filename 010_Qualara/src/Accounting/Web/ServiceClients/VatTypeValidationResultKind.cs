/*
 * VAT type validation outcomes: Valid 1, InvalidAccounts 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum VatTypeValidationResultKind
{
    Valid = 1,
    InvalidAccounts,
}
