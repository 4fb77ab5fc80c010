/*
 * Describes an address-typed data field through IDataField: id, names, tooltip, system flag and
 * its AddressType.
 */
using Qualara.Core.Contract.Api.Addresses;
using Qualara.Core.Contract.Api.EavFields.Entities;
using System.Diagnostics;

namespace Qualara.Scheduling.Web.ServiceClients
{
    /// <summary>
    /// The debugger view shows only Id and SystemName.
    /// </summary>
    [DebuggerDisplay("DataField Id={Id} SystemName={SystemName}")]
    public class AddressField : IDataField
    {
        public AddressType AddressType { get; set; }

        public string DisplayName { get; set; }

        public int Id { get; set; }

        public bool IsSystem { get; set; }

        public string SystemName { get; set; }

        public string Tooltip { get; set; }
    }
}
