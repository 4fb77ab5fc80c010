/*
 * Pairs a Dmr import property with a sort direction; both are required.
 */
using System.Text.Json.Serialization;
using Qualara.Core.Contract.Api;

namespace Qualara.Dmr.Web.ServiceClients;

public class DmrImportOperationSortInfo
{
    public required DmrImportOperationSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
