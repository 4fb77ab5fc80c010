using Qualara.Core.Contract.Api;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Indicates a change of a boolean form field.
/// </summary>
public class SalesOrderBooleanFieldChanged: ISalesOrderTrigger, IPolymorphicModel {
	public int EavFieldId {
		get;
		set;
	}

	public bool Value {
		get;
		set;
	}
}
