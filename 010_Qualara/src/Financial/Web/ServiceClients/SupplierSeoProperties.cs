using System.Diagnostics;
using Qualara.Core.Contract.Seo;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Links a supplier's ActorId to a SeoProperties value under its own Id.
/// </summary>
[DebuggerDisplay("SupplierSeoProperties Id={Id}")]
public class SupplierSeoProperties
{
    public int ActorId { get; set; }
    public int Id { get; set; }
    public SeoProperties SeoProperties { get; set; }
}
