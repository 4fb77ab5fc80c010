/*
 * Places a field on a grid by row and column, with a span for each.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SalesOrderFieldPosition {
	public int Column {
		get;
		set;
	}
	public int ColumnSpan {
		get;
		set;
	}
	public int Row {
		get;
		set;
	}
	public int RowSpan {
		get;
		set;
	}
}
