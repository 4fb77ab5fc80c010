namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Navne-oppslagspost: en nøkkel og tilhørende tekst, f.eks. en produktgruppe
/// eller et søkestikkord.
/// </summary>
/// <param name="Id">Nøkkelen.</param>
/// <param name="Name">Teksten.</param>
public sealed record NamedItem(int Id, string Name);
