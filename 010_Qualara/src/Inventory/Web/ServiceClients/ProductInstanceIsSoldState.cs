/*
 * Lists the sold states that filters can request. EnumMember keeps each serialized name equal to
 * its member name, independent of the numeric values 0 to 3 that follow declaration order.
 */
using System.Runtime.Serialization;

namespace Qualara.Inventory.Web.ServiceClients
{
    public enum ProductInstanceIsSoldState
    {
        [EnumMember(Value = "Reserved")]
        Reserved,

        [EnumMember(Value = "Sold")]
        Sold,

        [EnumMember(Value = "SoldPart")]
        SoldPart,

        [EnumMember(Value = "NotSold")]
        NotSold
    }
}
