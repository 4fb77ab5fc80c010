/*
 * Immutable record of one entry's fields; DueDate and VatTypeId may be null.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public sealed record PrototypeEntry
(
	DateTimeOffset Date,
	int AppendixNo,
	string Description,
	decimal Amount,
	string InvoiceIdentifier,
	DateTimeOffset? DueDate,
	int? VatTypeId,
	string AlternativeAppendixNumber
);
