/*
 * Result listing the names in CreatedCardIssuerNames, which starts as an empty list.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public class CreateCardIssuersResult
    {
        public IList<string> CreatedCardIssuerNames { get; set; }

        public CreateCardIssuersResult()
        {
            CreatedCardIssuerNames = new List<string>();
        }
    }
}
