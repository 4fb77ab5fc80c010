/*
 * Records holding one supplier's creditor settings and the selectable catalogue entries shown with
 * them.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record CreditorSettings(int OrganizationalUnitId, string? Category, bool InheritPaymentTerm, int? PaymentTermId, bool InheritCurrency, int? CurrencyId, IReadOnlyList<CreditorChoice> Categories, IReadOnlyList<PaymentTermChoice> PaymentTerms, IReadOnlyList<PaymentTermChoice> Currencies);
/// <summary>
/// SystemName is the value stored in Category.
/// </summary>
public sealed record CreditorChoice(string SystemName, string Name);
