using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders;

/// <summary>A cell of a field group's layout.</summary>
public sealed record LayoutCell(
	SalesOrderFieldKind? Kind,
	Guid? FieldUuid,
	string RichText,
	int Row,
	int Column,
	int ColumnSpan,
	int RowSpan);
