/*
 * Holds the entity descriptors offered when creating customers and suppliers in Economic: the
 * groups, the VAT zones of each, and the payment terms.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class EconomicActorsCreateInfo
{
    public EconomicActorsCreateInfo()
    {
        CustomerGroups = new List<EntityDescriptor>();
        CustomerVatZones = new List<EntityDescriptor>();
        PaymentTerms = new List<EntityDescriptor>();
        SupplierGroups = new List<EntityDescriptor>();
        SupplierVatZones = new List<EntityDescriptor>();
    }
    public IList<EntityDescriptor> CustomerGroups { get; set; }
    public IList<EntityDescriptor> CustomerVatZones { get; set; }
    public IList<EntityDescriptor> PaymentTerms { get; set; }
    public IList<EntityDescriptor> SupplierGroups { get; set; }
    public IList<EntityDescriptor> SupplierVatZones { get; set; }
}
