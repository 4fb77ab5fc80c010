/*
 * Holds optional string values to match and a flag to also include null or empty strings.
 */
namespace Qualara.Core.Contract.Api;

using global::System.Collections.Generic;
using Attributes;

[PublicModel]
public class NullableStringValuesFilter
{
	public bool IncludeNullOrEmpty { get; init; }
	public Optional<IList<string>> Values { get; init; }
}
