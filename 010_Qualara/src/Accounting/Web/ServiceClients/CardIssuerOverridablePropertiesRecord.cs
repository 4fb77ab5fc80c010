/*
 * One overridable-properties entry of a card issuer for a given organizational unit, with an
 * archive flag, an optional parent record id and an InheritanceRecordKind value for its record
 * kind.
 */
using Qualara.Core.Contract.Api.OrganizationalUnits;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("CardIssuerOverridablePropertiesRecord Id={" + nameof(Id) + "}")]
    public class CardIssuerOverridablePropertiesRecord
    {
        public int Id { get; set; }
        public bool IsArchived { get; set; }
        public CardIssuerOverridableProperties Item { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int? ParentId { get; set; }
        public InheritanceRecordKind RecordKind { get; set; }
    }
}
