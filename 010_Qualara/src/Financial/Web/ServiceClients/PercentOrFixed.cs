/*
 * A decimal Value whose interpretation is chosen by the AmountKind held in Kind.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public class PercentOrFixed
    {
        public AmountKind Kind { get; set; }
        public decimal Value { get; set; }
    }
}
