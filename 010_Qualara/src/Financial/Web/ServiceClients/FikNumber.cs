/*
 * FIK number parts: creditor number, numeric code and identification number.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class FikNumber
{
    public string CreditorNumber { get; set; }
    public int FikCode { get; set; }
    public string IdentificationNumber { get; set; }
}
