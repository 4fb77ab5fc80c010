/*
 * Places a block of rich text on a sales order edit layout. RichText is required, so every object
 * initializer must set it, while layout and type each come as an object plus its key.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderLayoutRichTextPosition Id={Id}")]
    public class SalesOrderLayoutRichTextPosition
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public int Id { get; set; }

        public SalesOrderEditLayout? Layout { get; set; }

        public int LayoutId { get; set; }

        public SalesOrderFieldPosition? Position { get; set; }

        public required string RichText { get; set; }

        public SalesOrderType? SalesOrderType { get; set; }

        public int SalesOrderTypeId { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
