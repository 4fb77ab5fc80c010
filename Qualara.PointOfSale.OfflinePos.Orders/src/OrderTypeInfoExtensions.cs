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
			// rows 0-6: the order
			Cell(SalesOrderFieldKind.Identifier, row: 0, col: 0, span: 3),
			Cell(SalesOrderFieldKind.OrderType, row: 0, col: 3, span: 3),
			Cell(SalesOrderFieldKind.State, row: 0, col: 6, span: 3),
			Cell(SalesOrderFieldKind.OrganizationalUnit, row: 0, col: 9, span: 3),
			Cell(SalesOrderFieldKind.Customer, row: 1, col: 0, span: 6),
			Cell(SalesOrderFieldKind.OtherPayer, row: 1, col: 6, span: 6),
			Cell(SalesOrderFieldKind.Email, row: 2, col: 0, span: 4),
			Cell(SalesOrderFieldKind.Phone, row: 2, col: 4, span: 4),
			Cell(SalesOrderFieldKind.DeliveryAddress, row: 2, col: 8, span: 4),
			Cell(SalesOrderFieldKind.RequisitionNumber, row: 3, col: 0, span: 4),
			Cell(SalesOrderFieldKind.CustomerReferenceNumber, row: 3, col: 4, span: 4),
			Cell(SalesOrderFieldKind.PaymentTerm, row: 3, col: 8, span: 4),
			Cell(SalesOrderFieldKind.Subject, row: 4, col: 0, span: 12),
			Cell(SalesOrderFieldKind.ProductInstance, row: 5, col: 0, span: 4),
			Cell(SalesOrderFieldKind.ParentSalesOrder, row: 5, col: 4, span: 4),
			Cell(SalesOrderFieldKind.CollectAtOrganizationalUnit, row: 5, col: 8, span: 4),
			Cell(SalesOrderFieldKind.MaxTotal, row: 6, col: 0, span: 4),
			Cell(SalesOrderFieldKind.InvoiceDate, row: 6, col: 4, span: 4),
			Cell(SalesOrderFieldKind.Currency, row: 6, col: 8, span: 4),

			// right block, rows 0-2: the task
			Cell(SalesOrderFieldKind.TaskType, row: 0, col: 12, span: 6),
			Cell(SalesOrderFieldKind.TaskState, row: 0, col: 18, span: 6),
			Cell(SalesOrderFieldKind.Assignee, row: 1, col: 12, span: 6),
			Cell(SalesOrderFieldKind.PromisedCompletionDate, row: 1, col: 18, span: 6),
			Cell(SalesOrderFieldKind.StartDate, row: 2, col: 12, span: 6),
			Cell(SalesOrderFieldKind.EndDate, row: 2, col: 18, span: 6),

			// right block, rows 3-7: description and notes
			Cell(SalesOrderFieldKind.Description, row: 3, col: 12, span: 12, height: 2),
			Cell(SalesOrderFieldKind.PublicNote, row: 5, col: 12, span: 6, height: 3),
			Cell(SalesOrderFieldKind.InternalNote, row: 5, col: 18, span: 6, height: 3),
		};

		// custom fields, in type order, two per row, each mapped to its uuid
		int row = 8;
		// Index i gives row 8 + i/2 and column 0 or 6, so the fifth field (i = 4) lands at row 10,
		// column 0. Custom fields only fill columns 0-11 of the left block. With no fields, only
		// the core cells are returned.
		foreach (var (f, i) in type.Fields.Select((it, i) => (it, i)))
			cells.Add(Cell(SalesOrderFieldKind.TypeField,
				row: row + (i / 2), col: (i % 2) * 6, span: 6, uuid: f.Uuid));

		// Core cells always come first, in the order listed, followed by custom fields in type
		// order.
		return cells;
	}

	private static LayoutCell Cell(SalesOrderFieldKind kind, int row, int col, int span, int height = 1, Guid? uuid = null) =>
		new(kind, uuid, null, row, col, span, height);
}
