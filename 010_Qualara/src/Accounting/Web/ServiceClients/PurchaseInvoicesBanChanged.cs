/*
 * Message announcing a change in whether a set of purchase invoices is banned from outgoing
 * payments, carrying tenant, sender module, event type, message id and creation time.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Messaging;
using Qualara.Core.Contract.Api.System.Tenant;
using System;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class PurchaseInvoicesBanChanged : IMessage
    {
        public DateTimeOffset CreatedAt { get; set; }
        public string EventType { get; set; }
        /// <summary>
        /// A single flag applies to every listed invoice.
        /// </summary>
        public bool IsBannedFromOutgoingPayments { get; set; }
        public List<PurchaseInvoiceDescriptor> PurchaseInvoicesDescriptors { get; set; }
        public string SenderModule { get; set; }
        public int SerializedMessageId { get; set; }
        public TenantDescriptor Tenant { get; set; }


        /// <summary>
        /// The descriptor list starts empty; the other fields keep their defaults until the sender
        /// fills them.
        /// </summary>
        public PurchaseInvoicesBanChanged()
        {
            PurchaseInvoicesDescriptors = new List<PurchaseInvoiceDescriptor>();
        }
    }

}
