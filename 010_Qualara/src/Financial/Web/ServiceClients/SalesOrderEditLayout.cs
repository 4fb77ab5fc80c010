using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("SalesOrderEditLayout Id={Id}")]
public class SalesOrderEditLayout {
	public ModificationInfo CreatedInfo {
		get;
		set;
	}
	public required List<SalesOrderLayoutFieldPosition> FieldPositions {
		get;
		set;
	} = null!;

	public int Id {
		get;
		set;
	}
	public required SalesOrderEditLayoutKind Kind {
		get;
		set;
	}
	public required List<SalesOrderLayoutRichTextPosition> RichTextPositions {
		get;
		set;
	} = null!;

	/// <summary>
	/// Gets or sets the reference to sales order type or null if this layout is for all sales order types.
	/// </summary>
	public SalesOrderType? SalesOrderType {
		get;
		set;
	}

	/// <summary>
	/// Non-nullable while SalesOrderType may be null for all types, so the id alone cannot show
	/// that case.
	/// </summary>
	public int SalesOrderTypeId {
		get;
		set;
	}

	public ModificationInfo UpdatedInfo {
		get;
		set;
	}
}
