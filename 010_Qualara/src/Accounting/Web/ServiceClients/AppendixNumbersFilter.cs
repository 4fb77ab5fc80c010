/*
 * Filter of appendix numbers within a context organizational unit. The number list starts empty,
 * not null.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class AppendixNumbersFilter {
    public IList<int> AppendixNumbers { get; set; }
    public int ContextOrganizationalUnitId { get; set; }

    public AppendixNumbersFilter() {
        AppendixNumbers = new List<int>();
    }
}
