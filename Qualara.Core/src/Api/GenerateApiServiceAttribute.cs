/*
 * Marker attribute with no data or behavior; it can only be applied to interfaces.
 */
using System;

namespace Qualara.Core.Api
{
    [AttributeUsage(AttributeTargets.Interface)]
    public class GenerateApiServiceAttribute : Attribute
    {
    }
}
