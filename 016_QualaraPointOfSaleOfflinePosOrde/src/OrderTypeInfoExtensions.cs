using System.Collections.Generic;
using System.Linq;

using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>
/// Offline default layout for a <see cref="OrderTypeInfo"/> on a 24-column grid.
/// Core fields sit in a left block (columns 0-11) and a right block (columns
/// 12-23). After them come the custom (user-defined) fields in type order, two
/// per row from row 8, each mapped back to that field's uuid.
/// </summary>
public static class OrderTypeInfoExtensions
{
	/// <summary>
	/// Each call builds a fresh list, so callers may add or reorder cells without affecting other
	/// layouts. Right-block rows overlap left-block rows by design, since the two blocks use
	/// disjoint columns.
	/// </summary>
	public static IReadOnlyList<LayoutCell> DefaultLayout(this OrderTypeInfo type)
	{
		var cells = new List<LayoutCell>
		{
			// row 0: website
			new(SalesOrderFieldKind.Hostname, null, Row: 0, Col: 0, Span: 2),
			new(SalesOrderFieldKind.WebLock, null, Row: 0, Col: 2, Span: 2),
			new(SalesOrderFieldKind.AffiliateCode, null, Row: 0, Col: 4, Span: 2),
			new(SalesOrderFieldKind.Number, null, Row: 0, Col: 6, Span: 3),
			new(SalesOrderFieldKind.UndoInvoice, null, Row: 0, Col: 9, Span: 3),

			// rows 1-2: sales details
			new(SalesOrderFieldKind.Customer, null, Row: 1, Col: 0, Span: 4),
			new(SalesOrderFieldKind.Date_, null, Row: 1, Col: 4, Span: 2),
			new(SalesOrderFieldKind.CustomTags, null, Row: 1, Col: 6, Span: 6),
			new(SalesOrderFieldKind.Contact, null, Row: 2, Col: 0, Span: 6),
			new(SalesOrderFieldKind.SalesMan, null, Row: 2, Col: 6, Span: 3),
			new(SalesOrderFieldKind.CreationDate, null, Row: 2, Col: 9, Span: 3),

			// rows 3-4: reference
			new(SalesOrderFieldKind.ExternalReference, null, Row: 3, Col: 0, Span: 6),
			new(SalesOrderFieldKind.ExternalId, null, Row: 3, Col: 6, Span: 6),
			new(SalesOrderFieldKind.DocumentNr, null, Row: 4, Col: 0, Span: 6),
			new(SalesOrderFieldKind.Reference, null, Row: 4, Col: 6, Span: 3),
			new(SalesOrderFieldKind.ManualId, null, Row: 4, Col: 9, Span: 3),

			// row 5: fleet
			new(SalesOrderFieldKind.Fleet, null, Row: 5, Col: 0, Span: 12),

			// row 6: per-fleet editor
			new(SalesOrderFieldKind.FleetCustomer, null, Row: 6, Col: 0, Span: 3),
			new(SalesOrderFieldKind.TaxCode, null, Row: 6, Col: 3, Span: 3),
			new(SalesOrderFieldKind.TaxCheck, null, Row: 6, Col: 6, Span: 3),

			// right block, rows 0-1: treatment panels
			new(SalesOrderFieldKind.TreatmentGenderPanel, null, Row: 0, Col: 12, Span: 5),
			new(SalesOrderFieldKind.OrderingTreatmentPanel, null, Row: 0, Col: 17, Span: 4),

			new(SalesOrderFieldKind.PatientOrderingTreatmentPanel, null, Row: 0, Col: 21, Span: 3),
			new(SalesOrderFieldKind.PatientGenderPanel, null, Row: 1, Col: 12, Span: 6),

			// right block, rows 1-4: totals/payment
			new(SalesOrderFieldKind.Discount, null, Row: 1, Col: 18, Span: 6),
			new(SalesOrderFieldKind.Invoice, null, Row: 2, Col: 12, Span: 12, Height: 3),

			// right block, rows 5-7: notes
			new(SalesOrderFieldKind.Observations, null, Row: 5, Col: 12, Span: 6, Height: 3),
			new(SalesOrderFieldKind.AddNote, null, Row: 5, Col: 18, Span: 6, Height: 3),
		};

		// custom fields, in type order, two per row, each mapped to its uuid
		int row = 8;
		// Index i gives row 8 + i/2 and column 0 or 6, so the fifth field (i = 4) lands at row 10,
		// column 0. Custom fields only fill columns 0-11 of the left block. With no fields, only
		// the core cells are returned.
		foreach (var (f, i) in type.Fields.Select((it, i) => (it, i)))
			cells.Add(new LayoutCell(SalesOrderFieldKind.CustomField, f.Uuid,
				Row: row + (i / 2), Col: (i % 2) * 6, Span: 6));

		// Core cells always come first, in the order listed, followed by custom fields in type
		// order.
		return cells;
	}
}
