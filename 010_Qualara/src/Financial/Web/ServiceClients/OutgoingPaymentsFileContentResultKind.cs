/*
 * Gives the outcomes of building an outgoing payments file: success, mixed bank formats, or no
 * payments found.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum OutgoingPaymentsFileContentResultKind
{
    Success = 1,
    MixedBankFormats = 2,
    NoPaymentsFound = 3,
}
