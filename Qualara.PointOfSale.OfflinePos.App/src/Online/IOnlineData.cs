namespace Qualara.PointOfSale.OfflinePos.App.Online;

/** Budget overview for a date (At set at read time). */
public sealed record BudgetOverview(
	System.DateTimeOffset Date, System.DateTimeOffset PreviousYearDate,
	System.Collections.Generic.IReadOnlyList<BudgetRow> Rows, System.DateTimeOffset At);

/** An offline barcode file row. */
public sealed record BarcodeRow(int Id, string Code, string Kind, int? VariantId);

/** A bulk-invoicing booking. */
public sealed record BulkOrder(int Id, string Identifier, string Subject, decimal Total);

/** A bulk-invoicing candidate: one customer with its orders. */
public sealed record BulkCandidate(
	int CustomerId, string Customer, System.Collections.Generic.IReadOnlyList<BulkOrder> Orders);

/** The caller's chosen combination. */
public sealed record BulkChoice(int MainOrderId, System.Collections.Generic.IReadOnlyList<int> OtherOrderIds);

/** A bulk-task outcome. */
public sealed record BulkInvoicingOutcome(
	System.Collections.Generic.IReadOnlyList<(int OrderId, string Invoice)> Invoices,
	System.Collections.Generic.IReadOnlyList<string> Errors, bool StillRunning);

/** An availability block: a titled table of values per row and column. */
public sealed record AvailabilityBlock(
	string Title, string Corner,
	System.Collections.Generic.IReadOnlyList<string> Columns,
	System.Collections.Generic.IReadOnlyList<(string RowTitle,
		System.Collections.Generic.IReadOnlyList<decimal> Values)> Rows);
