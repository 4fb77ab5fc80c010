namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Enumerates the list of possible states of a email report item.
/// </summary>
/// <remarks>
/// The order of some state numbers is important: the bigger the number, the higher priority is the state.
/// For example, if an email report has states <code>ReportEnqueued</code> and <code>SavedAsAttachment</code>, the emil report
/// has the state <code>SavedAsAttachment</code> because it has the higher priority.
/// </remarks>
public enum EmailReportState
{
    /// <summary>
    /// Email report is queued.
    /// </summary>
    ReportEnqueued = 1,

    /// <summary>
    /// Failed to generate a report because some parameters were empty.
    /// </summary>
    FailedRequiredParamsNotProvided,

    /// <summary>
    /// Failed to generate a report because the report was not found.
    /// </summary>
    FailedReportNotFound,

    /// <summary>
    /// Failed to access the report file.
    /// </summary>
    FailedReportFileNotFound,

    /// <summary>
    /// Failed to generate a report because of an error.
    /// </summary>
    FailedWithError,

    /// <summary>
    /// Failed to access to the corresponding record of report queue.
    /// </summary>
    FailedReportQueueItemNotFound,

    /// <summary>
    /// An email report has been saved as attachment.
    /// </summary>
    ReportSavedAsAttachment
}
