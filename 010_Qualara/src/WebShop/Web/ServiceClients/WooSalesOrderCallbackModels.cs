/*
 * Holds data shapes for paged lists of WooCommerce sales order callbacks and their processing
 * state. A page pairs its entries with an optional overall count. A sort request names a property
 * and direction. Each state record links the Woo order to internal sales order, invoice and
 * transaction ids plus an optional result.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.WebShop.Web.ServiceClients
{
    /// <summary>
    /// Entries starts as an empty list rather than null. OverallEntryCount stays null when no total
    /// is supplied.
    /// </summary>
    public class WooSalesOrderCallbackPageResult : IPageResult<WooSalesOrderProcessingState>
    {
        public IList<WooSalesOrderProcessingState> Entries { get; set; } = new List<WooSalesOrderProcessingState>();

        public int? OverallEntryCount { get; set; }
    }

    public class WooSalesOrderCallbackSortInfo
    {
        public required WooSalesOrderCallbackSortProperty Property { get; set; }

        public required SortDirection SortDirection { get; set; }
    }

    public class WooSalesOrderProcessingResult
    {
        public string? Error { get; set; }

        public WooSalesOrderProcessingResultKind ResultKind { get; set; }
    }

    [DebuggerDisplay("WooSalesOrderProcessingState Id={Id}")]
    public class WooSalesOrderProcessingState
    {
        public DateTimeOffset CreatedAt { get; set; }

        public int Id { get; set; }

        public int? InvoiceId { get; set; }

        /// <summary>
        /// Null when no result has been recorded. Otherwise ResultKind classifies the outcome and
        /// Error may hold a message.
        /// </summary>
        public WooSalesOrderProcessingResult? Result { get; set; }

        public int? SalesOrderId { get; set; }

        public string? SerializedCallbackRequest { get; set; }

        public long? TransactionId { get; set; }

        public int WebshopId { get; set; }

        public DateTimeOffset WooCreatedAt { get; set; }

        public int WooSalesOrderId { get; set; }
    }
}
