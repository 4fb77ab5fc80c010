using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

/// <param name="Available">en caisse (negatif: depasse tout seul)</param>
/// <param name="Reserved">ce qui est promis (positif)</param>
/// <param name="OnOrder">ce qui sera livre = ce qu'on a commande, moins ce qui est deja venu</param>
/// <param name="Reservations">les commandes de vente qui promettent ce produit</param>
/// <param name="PurchaseLines">les commandes fournisseurs qui le font venir</param>
public sealed record PurchaseRow(
    StockProduct                     Product,
    decimal                          Available,
    decimal                          Reserved,
    decimal                          OnOrder,
    IReadOnlyList<PurchaseReservation> Reservations,
    IReadOnlyList<PurchaseLine>        PurchaseLines)
{
    /// <summary>servi + commande: la seule colonne qui compte vraiment</summary>
    public decimal Expected => Available + OnOrder;

    /// <summary>
    /// The verdict uses Expected, not Available, so incoming supplier lines can lift a shelf
    /// deficit out of Shortage. Exactly zero is NoneLeft, and any positive amount counts as
    /// Surplus.
    /// </summary>
    public PurchaseVerdict Verdict =>
        Expected <  0 ? PurchaseVerdict.Shortage   :
        Expected == 0 ? PurchaseVerdict.NoneLeft    : PurchaseVerdict.Surplus;

    /// <summary>Il n'y a rien sur les rayons ET pas de quoi venir: il faut commander.</summary>
    public bool NeedsAction     => Expected < 0;

    /// <summary>il y a des commandes fournisseurs pour couvrir le manque</summary>
    public bool CoveredByOrders => Available < 0 && Expected >= 0;

    /// <summary>combien commander pour remettre le produit dans les stocks habituels</summary>
    public decimal? ToBuy
    {
        // This is computed on every read from Expected, so it always follows the current OnOrder.
        get
        {
            // A product with no Min never gets a suggestion, and neither does one whose Expected
            // already reaches Min, so null means "buy nothing", not zero.
            if (Product.Min is not { } minimum || Expected >= minimum) return null;

            // Refills up to Max when one is set, otherwise only back to Min. For example, with Min
            // 5, Max 20 and Expected -3, this gives 23; without a Max it gives 8.
            return Product.Max is { } maximum
                ? maximum - Expected
                : minimum - Expected;
        }
    }
}

/// <summary>Une commande de vente qui promet ce produit, deja deduite du stock.</summary>
/// <param name="Quantity">ce qui doit encore sortir, en chiffres positifs</param>
public sealed record PurchaseReservation(
    string   SourceType,
    int?     SourceId,
    string?  SourceIdentifier,
    string?  Description,
    decimal  Quantity);

/// <summary>Une commande fournisseur qui fera venir ce produit.</summary>
/// <param name="Ordered">ce qu'on a commande</param>
/// <param name="Delivered">ce qui est deja venu</param>
public sealed record PurchaseLine(
    string  PurchaseOrderIdentifier,
    decimal Ordered,
    decimal Delivered);

/// <summary>Identifie un produit alors qu'il n'est plus dans notre gamme: son nom reste, lui.</summary>
public sealed record ReferencedProduct(int ProductId, string? Identifier, string? Name, string? Kind);
