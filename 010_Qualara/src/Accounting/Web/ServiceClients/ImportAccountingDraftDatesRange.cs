/*
 * Holds nullable Min and Max DateTimeOffset values. Nothing in this type checks that Min precedes
 * Max.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class ImportAccountingDraftDatesRange
{
    public DateTimeOffset? Max { get; set; }
    public DateTimeOffset? Min { get; set; }
}
