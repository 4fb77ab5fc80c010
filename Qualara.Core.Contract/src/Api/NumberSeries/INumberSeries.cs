/*
 * Exposes a number series' start number, an end number that may be null, and a method that returns
 * its display text.
 */
using System.Diagnostics.CodeAnalysis;

namespace Qualara.Core.Contract.Api.NumberSeries;

public interface INumberSeries
{
    int StartNumber { get; }
    int? EndNumber { get; }

    [SuppressMessage("Design", "CA1024:Use properties where appropriate", Justification = "This method is documented in the OpenAPI spec, so it needs to be a method.")]
    string GetDisplayValue();
}
