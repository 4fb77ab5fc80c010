using Qualara.PointOfSale.OfflinePos.Store;
using System;

namespace Qualara.PointOfSale.OfflinePos.App.Sales;

/// <summary>
/// One tender row of the sale payment area: its kind, amount, display name and payment option system name, with an
/// optional reference, external payment id and terminal receipt.
/// </summary>
public sealed record SalePayment(PaymentKind Kind, decimal Amount, string DisplayName, string PaymentOptionSystemName,
    string? Reference = null, Guid? ExternalId = null, string? TerminalReceipt = null)
{
    /// <summary>Online tender – it carries an external payment id.</summary>
    public bool IsOnline
        => ExternalId is not null;

    /// <summary>Terminal tender that the terminal has approved: it carries an authorisation reference or a terminal receipt.</summary>
    public bool IsTerminalApproved
        => Kind is PaymentKind.Card && (Reference is not null || TerminalReceipt is not null);

    /// <summary>A tender that counts as approved: a terminal-approved tender or a fiat tender.</summary>
    public bool IsApproved
        => IsTerminalApproved || Kind is PaymentKind.Cash;
}
