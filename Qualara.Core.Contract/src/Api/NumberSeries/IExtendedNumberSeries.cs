#nullable enable

namespace Qualara.Core.Contract.Api.NumberSeries;

public interface IExtendedNumberSeries : INumberSeries
{
    /// <summary>
    /// The next number to be used in the number series is calculated based on the last used number or the start number of the number series if no numbers have been used yet.
    /// If an EndNumber is defined, the next number must be less than or equal to the EndNumber.
    /// If no EndNumber is defined, the next number can be any integer greater than or equal to the start number.
    /// This information is used to determine whether and which DescriptiveNumberSeriesUniquenessWarning should be displayed.
    /// If the next number is greater than the EndNumber, the DescriptiveNumberSeriesUniquenessWarning should be displayed with the WarningKind NumberSeriesExhausted.
    ///
    /// For fields using number series (field type system name is NumberSeries), the NextNumber can be used to show the user an indication which field value would be suggested when creating the entity. 
    /// </summary>
    int NextNumber { get; }
}
