/*
 * Card issuer with a name, creation and update audit info, and overridable property records per
 * organizational unit. The constructor starts the record list empty, so a new instance holds no
 * null list until a caller assigns one.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    [DebuggerDisplay("CardIssuer Id={" + nameof(Id) + "}")]
    public class CardIssuer
    {
        public ModificationInfo? CreatedInfo { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public IList<CardIssuerOverridablePropertiesRecord> OverridablePropertiesRecords { get; set; }
        public ModificationInfo? UpdatedInfo { get; set; }

        public CardIssuer()
        {
            OverridablePropertiesRecords = new List<CardIssuerOverridablePropertiesRecord>();
        }
    }
}
