/*
 * Standard VAT type kinds: Sale 1, Purchase 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum StandardVatTypeKind
{
    Sale = 1,
    Purchase,
}
