/*
 * Financial address kept per actor, with nullable address lines, country, postal code and
 * district, a display name, and nullable created and updated audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay(@"ActorFinancialAddress Id={Id}")]
    public class ActorFinancialAddress
    {
        /// <summary>
        /// Not nullable, so every address carries an actor id.
        /// </summary>
        public int ActorId { get; set; }
        public string? AddressLine1 { get; set; }
        public string? AddressLine2 { get; set; }
        public string? Country { get; set; }
        public ModificationInfo? CreatedInfo { get; set; }
        public string? DisplayName { get; set; }
        public int Id { get; set; }
        public string? PostalCode { get; set; }
        public string? PostalDistrict { get; set; }
        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
