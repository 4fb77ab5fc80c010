using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>Converted lines from a saved draft appendix used to create a recurring appendix template.</summary>
public class RecurringAppendixTemplateFromAppendixResult
{
    /// <summary>
    /// Label shown for the template, taken from the saved draft appendix.
    /// </summary>
    public string DisplayName { get; set; }
    public int DraftId { get; set; }
    public DateTime FinancialDate { get; set; }
    /// <summary>
    /// Source lines in the input shape, so they can be passed straight into a template create
    /// request.
    /// </summary>
    public IReadOnlyList<RecurringAppendixTemplateLineSource> Lines { get; set; }
}
