/*
 * Model update for a SalesOrderType layout. Kind picks which SalesOrderEditLayoutKind is written,
 * and FieldPositions is required. RichTextPositions is an Optional whose inner list may itself be
 * null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class SetSalesOrderTypeLayoutUpdate : IModelUpdateContract<SalesOrderType>
    {
        public required IList<SalesOrderLayoutFieldPositionSource> FieldPositions { get; set; }
        public required SalesOrderEditLayoutKind Kind { get; set; }
        public Optional<IList<SalesOrderLayoutRichTextPositionSource>?> RichTextPositions { get; set; }
    }
}
