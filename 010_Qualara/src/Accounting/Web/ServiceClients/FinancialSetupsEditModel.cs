/*
 * Groups editable setups with the references that assign them to organizational units. Both lists
 * start empty.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialSetupsEditModel
{
    public IList<FinancialSetupEditModel> FinancialSetupItems { get; set; } = new List<FinancialSetupEditModel>();
    public IList<FinancialSetupRef> FinancialSetupRefs { get; set; } = new List<FinancialSetupRef>();
}
