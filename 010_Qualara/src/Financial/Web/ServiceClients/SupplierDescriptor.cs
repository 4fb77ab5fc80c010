namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Supplier descriptor with nullable ActorId, CustomVatTypeId, FullName and Identification, plus a
/// plain IsExemptVat flag.
/// </summary>
public class SupplierDescriptor
{
    public int? ActorId { get; set; }
    public int? CustomVatTypeId { get; set; }
    public string? FullName { get; set; }
    public string? Identification { get; set; }
    public bool IsExemptVat { get; set; }
}
