/*
 * Holds a FIK code together with its creditor number and identification number strings.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FikNumber
{
    public string CreditorNumber { get; set; }
    public int FikCode { get; set; }
    public string IdentificationNumber { get; set; }
}
