/*
 * Flags for boolean filters; Both (3) equals Yes | No, and None (0) sets no flag.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api;

[Flags]
[PublicModel]
public enum BoolFilterOptions
{
    None = 0,
    Yes = 1,
    No = 2,
    Both = 3,
}
