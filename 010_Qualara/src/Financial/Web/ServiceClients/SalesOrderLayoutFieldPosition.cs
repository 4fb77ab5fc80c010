/*
 * Places one sales order field on an edit layout: a required field kind, an optional type field
 * UUID and a position, with creation and update audit info.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Financial.Web.ServiceClients
{
    [DebuggerDisplay("SalesOrderLayoutFieldPosition Id={Id}")]
    public class SalesOrderLayoutFieldPosition
    {
        public ModificationInfo? CreatedInfo { get; set; }

        public required SalesOrderFieldKind FieldKind { get; set; }

        public int Id { get; set; }

        /// <summary>
        /// Layout and LayoutId, like SalesOrderType and SalesOrderTypeId, are set independently;
        /// nothing here keeps the object and its key in step.
        /// </summary>
        public SalesOrderEditLayout? Layout { get; set; }

        public int LayoutId { get; set; }

        public SalesOrderFieldPosition? Position { get; set; }

        public SalesOrderType? SalesOrderType { get; set; }

        public Guid? SalesOrderTypeFieldUuid { get; set; }

        public int SalesOrderTypeId { get; set; }

        public ModificationInfo? UpdatedInfo { get; set; }
    }
}
