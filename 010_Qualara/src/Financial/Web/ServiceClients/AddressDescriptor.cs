/*
 * Address value in which both address lines, the country, the postal code and the district are
 * nullable; ActorFinancialAddress carries the same five fields.
 */
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    public class AddressDescriptor
    {
        public string? AddressLine1 { get; set; }
        public string? AddressLine2 { get; set; }
        public string? Country { get; set; }
        public string? PostalCode { get; set; }
        public string? PostalDistrict { get; set; }
    }
}
