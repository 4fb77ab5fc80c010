/*
 * Collects AccountWithSum rows alongside a date range and a previous date range, both
 * non-nullable. The constructor starts the list empty so rows can be added straight away.
 */
using Qualara.Core.Contract.Api;
using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;
public class AllAccountsWithSumsModel {
    public List<AccountWithSum> AccountWithSumEntries { get; set; }
    public Range<DateTimeOffset> DateRange { get; set; }
    public Range<DateTimeOffset> PreviousDateRange { get; set; }

    public AllAccountsWithSumsModel() {
        AccountWithSumEntries = new List<AccountWithSum>();
    }
}
