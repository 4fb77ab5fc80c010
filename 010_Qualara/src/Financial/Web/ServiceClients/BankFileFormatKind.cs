/*
 * Supported bank file formats, numbered 1 to 5 in declaration order.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum BankFileFormatKind
    {
        DanskeBank = 1,
        ERH,
        Jyske,
        Sdc,
        BankdataPain001,
    }
}
