/*
 * Lists the two used states, NotUsed and Used, each serialized under its EnumMember name.
 */
using System.Runtime.Serialization;

namespace Qualara.Inventory.Web.ServiceClients
{
    public enum ProductInstanceIsUsedState
    {
        [EnumMember(Value = "NotUsed")]
        NotUsed,

        [EnumMember(Value = "Used")]
        Used
    }
}
