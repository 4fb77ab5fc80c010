using System.ComponentModel.DataAnnotations;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Message published when exporting a draft source flow fails.
/// </summary>
public class DraftSourceFlowExportFailedMessage : IMessage
{
    public DateTimeOffset CreatedAt { get; set; }

    /// <summary>
    /// The draft source flow that was tried to export.
    /// </summary>
    public int DraftSourceFlowId { get; set; }

    /// <summary>
    /// Detailed error information how the export failed.
    /// </summary>
    public string ErrorInfo { get; set; }

    /// <inheritdoc />
    public string EventType { get; set; }

    /// <summary>
    /// The export destination type.
    /// </summary>
    public AccountingEntriesExportTarget ExportTarget { get; set; }

    /// <inheritdoc />
    public string SenderModule { get; set; }

    /// <inheritdoc />
    public int SerializedMessageId { get; set; }

    /// <inheritdoc />
    public TenantDescriptor Tenant { get; set; }

    /// <inheritdoc />
    public TenantDescriptor TenantDescriptor { get; set; }
}
