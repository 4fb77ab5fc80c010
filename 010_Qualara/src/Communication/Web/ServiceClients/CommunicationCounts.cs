namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Provides centralized definitions of record count limits shared across
/// communication-related list and query services.
/// </summary>
public static class CommunicationCounts
{
    /// <summary>
    /// <code>
    /// Specifies the maximum number of items that may be returned in a single
    /// communication-related list request across the system. 
    ///
    /// This limit protects the application from excessive memory usage, slow UI
    /// responses, and long-running SQL queries caused by clients requesting very
    /// large result sets.
    /// 
    /// The value applies system-wide to all communication-related list
    /// operations to ensure predictable performance and consistent service
    /// behavior.
    /// </code>
    /// </summary>
    public const int MaxPageSize = 500;
}
