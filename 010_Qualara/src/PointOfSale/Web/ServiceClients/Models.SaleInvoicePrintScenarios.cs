/*
 * A sale-completed message with event metadata and tenant. Also a push payload carrying the
 * completed sale's print choices, overview, referenced charge print infos, terminal receipt texts
 * and completion source.
 */
using System.Collections.Generic;
using System;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleCompletedMessage : IMessage
{
	public DateTimeOffset CreatedAt { get; set; }

	public string EventType { get; set; } = null!;

	public int SaleId { get; set; }

	public string SenderModule { get; set; } = null!;

	public int SerializedMessageId { get; set; }

	/// <summary>
	/// The fully qualified type name means no using directive is needed for the tenant namespace.
	/// </summary>
	public Qualara.Core.Contract.Api.System.Tenant.TenantDescriptor Tenant { get; set; } = null!;
}

public class SaleCompletedMessagePayload : IPushMessagePayload
{
	public int AgentProfileId { get; set; }
	/// <summary>
	/// PrintAsOneReceipt is the only required member; the rest default to zero or null.
	/// </summary>
	public required bool PrintAsOneReceipt { get; set; }
	public PrintSaleAsInvoiceInfo PrintSaleAsInvoiceInfo { get; set; } = null!;

	public int SaleId { get; set; }

	public SaleLocalAgentOverview SaleOverview { get; set; } = null!;

	public IReadOnlyList<SaleInvoicePrintInfo> SaleReferencedChargePrintInfos { get; set; } = null!;

	public PosEntityCompletionSource Source { get; set; }
	public IReadOnlyList<string> TerminalReceiptTexts { get; set; } = null!;
}
