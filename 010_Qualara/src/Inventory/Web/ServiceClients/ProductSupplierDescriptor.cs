/*
 * Describes a product's supplier for display, holding the actor id and text, its address, the
 * supplier identifier, cost price, main flag and optional variant.
 */
using Qualara.Core.Contract.Api.Addresses;

namespace Qualara.Inventory.Web.ServiceClients;

public class ProductSupplierDescriptor
{
    public int ActorId { get; set; }

    public string ActorText { get; set; }

    public Address Address { get; set; }

    public decimal? CostPrice { get; set; }

    public string Identifier { get; set; }

    public bool IsMain { get; set; }

    public int? VariantId { get; set; }
}
