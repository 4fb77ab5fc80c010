/*
 * Declares an empty class with no members, fields or constants.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BankAccountConstants
{
}
