/*
 * Holds one named postal code constant, Empty, published as a public model.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Addresses;

[PublicModel]
public static class PostalCodes
{
    public static readonly string Empty = "00000";
}
