/*
 * Holds the order search criteria shared by sales order page filters. ISalesOrdersFilter extends
 * this interface, so every criterion here is also part of the full filter. Each criterion is an
 * Optional<T>: id lists are IList<int>, text searches are string patterns, and creation and update
 * dates, totals and numeric identifiers are Range<T?>.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Models;
using System;
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface ISalesOrdersPageBaseFilter
    {
        Optional<IList<int>> ContactPersonActorIds { get; set; }
        Optional<Range<DateTimeOffset?>> CreatedAt { get; set; }
        Optional<int> CustomerActorId { get; set; }
        Optional<string> CustomerIdentificationPattern { get; set; }
        /// <summary>
        /// EAV field conditions come as a list of EavFieldValueFilter items.
        /// </summary>
        Optional<IList<EavFieldValueFilter>> EavFieldValueFilters { get; set; }
        Optional<string> EmailPattern { get; set; }
        Optional<IList<int>> ExcludeIds { get; set; }
        /// <summary>
        /// ExcludeZeroTotal is a separate bool flag and does not use the Total range further down.
        /// </summary>
        Optional<bool> ExcludeZeroTotal { get; set; }
        /// <summary>
        /// The numeric identifier is filtered as a Range&lt;int?&gt;, not as a single value.
        /// </summary>
        Optional<Range<int?>> NumericIdentifier { get; set; }
        Optional<int> OperatorUserId { get; set; }
        Optional<IList<int>> ProductIds { get; set; }
        Optional<IList<int>> ProductInstanceIds { get; set; }
        Optional<string> ProductInstancePattern { get; set; }
        Optional<IList<int>> RequestorActorIds { get; set; }
        Optional<IList<int>> SalesOrderItemsStateIds { get; set; }
        Optional<IList<SalesOrderPrebookedPaymentState>> SalesOrderPrebookedPaymentStates { get; set; }
        Optional<IList<int>> SalesOrderTypeIds { get; set; }
        Optional<string> SearchPattern { get; set; }
        Optional<Range<decimal?>> Total { get; set; }
        Optional<Range<DateTimeOffset?>> UpdatedAt { get; set; }
    }
}
