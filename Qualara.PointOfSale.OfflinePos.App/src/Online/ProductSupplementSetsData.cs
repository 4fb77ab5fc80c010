using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <summary>Ét supplementssæt med det numeriske id, som varen udpeger, og navnet.</summary>
public sealed record SupplementSetRow(int ReferenceId, int SetId, string Name);

/// <summary>Personaliseringens mode og de sæt, varen kan supplere med.</summary>
public sealed record ProductSupplementSetsData(ProductUseSupplementsMode Mode, IReadOnlyList<SupplementSetRow> Sets);
