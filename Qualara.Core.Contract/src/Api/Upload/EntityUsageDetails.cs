/*
 * Pairs a list of items with a total count; the count is stored apart from the list, so it need
 * not equal Items.Count.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Upload;

[PublicModel]
public record EntityUsageDetails<T>(IList<T> Items, int TotalCount);
