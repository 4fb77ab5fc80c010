/*
 * FIK payment details: numeric code with creditor and identification numbers as text.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class FikPaymentDetails
{
    public int FikCode { get; set; }
    public string FikCreditorNumber { get; set; }
    public string FikIdentificationNumber { get; set; }
}
