/*
 * A receipt with its attachment, creation audit info, linked draft entry and a flag for whether it
 * is booked.
 */
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// The debugger shows only the Id.
    /// </summary>
    [DebuggerDisplay("Receipt Id={Id}")]
    public class Receipt
    {
        public ReceiptAttachment Attachment { get; set; }
        public ModificationInfo CreatedInfo { get; set; }
        public DraftEntry DraftEntry { get; set; }
        public int Id { get; set; }
        public bool IsBooked { get; set; }
    }
}
