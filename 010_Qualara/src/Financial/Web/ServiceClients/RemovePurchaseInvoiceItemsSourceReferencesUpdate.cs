// Generated
#nullable disable

using System.Collections.Generic;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes the source references of the listed purchase invoice items; the list is required.
/// </summary>
public class RemovePurchaseInvoiceItemsSourceReferencesUpdate : IModelUpdateContract<PurchaseInvoice>
{
    public required IReadOnlyList<int> ItemIds { get; set; }
}
