/*
 * Records one run of a sales subscription and what it produced: the run date, an optional customer
 * subscription with its discount and factor, the generated invoice or sales order, and discard
 * state. Each linked entity appears twice, as a nullable object and as a nullable id, so a record
 * can carry the id while the object is left null.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Documentation.Attributes;

namespace Qualara.Financial.Web.ServiceClients;

[Description("Describes a sales subscription run.")]
[DebuggerDisplay("SalesSubscriptionHistoricRecord Id={Id}")]
public class SalesSubscriptionHistoricRecord
{
    [Description("""
    Defines the creation date.
    """)]
    public DateTimeOffset CreatedAt
    {
        get;
        set;
    }
    [Description("""
    The customer subscription, or null if no customer subscription has been involved.
    """)]
    public CustomerSubscription? CustomerSubscription
    {
        get;
        set;
    }
    [Description("""
    The customer subscription id, or null if no customer subscription has been involved.
    """)]
    public int? CustomerSubscriptionId
    {
        get;
        set;
    }
    /// <summary>
    /// Date is a DateTime without an offset while CreatedAt is a DateTimeOffset, so comparing them
    /// needs a decision about which zone Date is in.
    /// </summary>
    [Description("""
    The run date.
    """)]
    public DateTime Date
    {
        get;
        set;
    }
    [Description("""
    Defines the discard info if the entry was discarded.
    """)]
    public NullableTraceInfo? DiscardedInfo
    {
        get;
        set;
    }
    [Description("""
    The customer subscription discount, or null if not discount.
    """)]
    public CustomerSubscriptionDiscount? Discount
    {
        get;
        set;
    }
    [Description("""
    The customer subscription factor, or null if no customer subscription has been involved.
    """)]
    public CustomerSubscriptionFactor? Factor
    {
        get;
        set;
    }
    [Description("""
    The unique id of the run.
    """)]
    public int Id
    {
        get;
        set;
    }
    [Description("""
    The generated invoice, or null if this is not an invoicing or invoice generation has failed.
    """)]
    public Invoice? Invoice
    {
        get;
        set;
    }
    [Description("""
    The generated invoice id, or null if this is not an invoicing or invoice generation has failed.
    """)]
    public int? InvoiceId
    {
        get;
        set;
    }
    /// <summary>
    /// IsDiscarded and DiscardedInfo are separate fields; readers should not assume one implies the
    /// other unless the code that fills them keeps them in step.
    /// </summary>
    [Description("""
    Defines whether the run has been discarded.
    """)]
    public bool IsDiscarded
    {
        get;
        set;
    }
    /// <summary>
    /// Invoice and SalesOrder are separate nullable fields; a null in both means neither document
    /// is linked, whether because the run created none or because creation failed.
    /// </summary>
    [Description("""
    The generated sales order, or null if this is not a sales ordering or sales order generation has failed.
    """)]
    public SalesOrder? SalesOrder
    {
        get;
        set;
    }
    [Description("""
    The generated sales order id, or null if this is not a sales ordering or sales order generation has failed.
    """)]
    public int? SalesOrderId
    {
        get;
        set;
    }
    [Description("""
    The sales subscription.
    """)]
    public SalesSubscription? Subscription
    {
        get;
        set;
    }
    [Description("""
    The sales subscription id.
    """)]
    public int? SubscriptionId
    {
        get;
        set;
    }
}
