/*
 * Builds an integer rule set fluently. Which returns a new instance, IsMax and IsMin store limits
 * and return the same object, and validators read them through the internal IIntSpec interface.
 * Unset limits stay null.
 */
namespace Qualara.Core.Validation.Guards.Validators
{
  public class AnInt : AnInt.IIntSpec
  {
    private int? _max;
    private int? _min;

    internal interface IIntSpec
    {
      int? Max { get; }
      int? Min { get; }
    }

    public static AnInt Which => new AnInt();

    private AnInt()
    {
    }

    int? IIntSpec.Max => _max;
    int? IIntSpec.Min => _min;

    public AnInt IsMax(int max)
    {
      _max = max;
      return this;
    }

    public AnInt IsMin(int min)
    {
      _min = min;
      return this;
    }
  }
}
