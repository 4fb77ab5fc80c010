/*
 * Marker attribute for interfaces that carries no data of its own.
 */
using System;

namespace Qualara.Core.Roslyn
{
    [AttributeUsage(AttributeTargets.Interface)]
    public class SuppressGenerateApiServiceProxyAttribute : Attribute
    {
    }
}
