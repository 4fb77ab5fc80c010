/*
 * Builds a decimal rule set fluently. ADecimal.Which returns a fresh instance, each setter stores
 * one limit and returns the same object, and validators read the limits through the internal
 * IDecimalSpec interface. A limit left unset stays null and means no check; setting it twice keeps
 * the last value.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
  public class ADecimal : ADecimal.IDecimalSpec
  {
    private decimal? _max;
    private decimal? _min;
    private int? _maxFractionalDigitsQuantity;

    internal interface IDecimalSpec
    {
      decimal? Max { get; }
      decimal? Min { get; }
      decimal? MaxFractionalDigitsQuantity { get; }
    }

    public static ADecimal Which => new ADecimal();

    private ADecimal()
    {
    }

    decimal? IDecimalSpec.Max => _max;
    decimal? IDecimalSpec.Min => _min;
    decimal? IDecimalSpec.MaxFractionalDigitsQuantity => _maxFractionalDigitsQuantity;

    public ADecimal IsMax(decimal max)
    {
      _max = max;
      return this;
    }

    public ADecimal WithMaxFractionalDigits(int fractionalDigitsQuantity)
    {
      _maxFractionalDigitsQuantity = fractionalDigitsQuantity;
      return this;
    }

    public ADecimal WithMaxTwoFractionalDigits()
      => WithMaxFractionalDigits(2);

    public ADecimal IsMin(decimal min)
    {
      _min = min;
      return this;
    }
  }
}
