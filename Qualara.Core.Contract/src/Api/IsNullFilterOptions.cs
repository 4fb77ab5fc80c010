/*
 * Flags for null checks; Both (3) equals IsNull | IsNotNull.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[Flags]
[PublicModel]
public enum IsNullFilterOptions
{
    None = 0,
    IsNull = 1,
    IsNotNull = 2,
    Both = 3,
}
