/*
 * Builds a string rule set fluently, for validators in this assembly to read through the internal
 * IStringSpec interface. Because the constructor is private, code outside the class can only get
 * an instance from AString.Which, and each call returns a new object, so rule sets are never
 * shared. Parameterless rules are properties whose getter sets a flag and returns the same
 * instance. Length and pattern rules are methods that take the value. Nothing here checks a
 * string; it only records which checks are wanted.
 */
using System.Text.RegularExpressions;

namespace Qualara.Core.Validation.Guards.Validators
{
  public class AString : AString.IStringSpec
  {
    private bool _required;
    private int? _minLength;
    private int? _maxLength;
    private string _regularExpressionPattern;
    private Regex _regularExpression;
    private bool _notEmptySearchPattern;
    private bool _searchPatternWithUpTo10SubPatterns;
    private bool _validRegEx;
    private bool _wellFormedUri;
    private bool _wellFormedRelativeUri;

    internal interface IStringSpec
    {
      bool Required { get; }
      int? MinLength { get; }
      int? MaxLength { get; }
      string RegularExpressionPattern { get; }
      Regex RegularExpression { get; }
      bool NotEmptySearchPattern { get; }
      bool SearchPatternWithUpTo10SubPatterns { get; }
      bool ValidRegEx { get; }
      bool WellFormedUri { get; }
      bool WellFormedRelativeUri { get; }
    }

    private AString()
    {
    }

    bool IStringSpec.Required => _required;

    int? IStringSpec.MinLength => _minLength;

    int? IStringSpec.MaxLength => _maxLength;

    string IStringSpec.RegularExpressionPattern => _regularExpressionPattern;

    Regex IStringSpec.RegularExpression => _regularExpression;

    bool IStringSpec.NotEmptySearchPattern => _notEmptySearchPattern;

    bool IStringSpec.SearchPatternWithUpTo10SubPatterns => _searchPatternWithUpTo10SubPatterns;

    bool IStringSpec.ValidRegEx => _validRegEx;

    bool IStringSpec.WellFormedUri => _wellFormedUri;
    bool IStringSpec.WellFormedRelativeUri => _wellFormedRelativeUri;

    public static AString Which => new AString();

    /// <summary>
    /// Reading this property has a side effect: it marks the string as required, so even a read
    /// whose result is thrown away changes the spec.
    /// </summary>
    public AString IsRequired
    {
      get
      {
        _required = true;
        return this;
      }
    }

    /// <summary>
    /// _required already starts false, so this only matters after IsRequired on the same instance,
    /// and whichever of the two is called last wins.
    /// </summary>
    public AString IsOptional
    {
      get
      {
        _required = false;
        return this;
      }
    }

    public AString HasMinLength(int minLength)
    {
      _minLength = minLength;
      return this;
    }

    public AString HasMaxLength(int maxLength)
    {
      _maxLength = maxLength;
      return this;
    }

    public AString MatchesRegExp(string regularExpression)
    {
      _regularExpressionPattern = regularExpression;
      return this;
    }

    /// <summary>
    /// Stored separately from the string-pattern overload, so one spec can hold a pattern string
    /// and a Regex at once.
    /// </summary>
    public AString MatchesRegExp(Regex regex)
    {
      _regularExpression = regex;
      return this;
    }

    public AString IsNotEmptySearchPattern
    {
      get
      {
        _notEmptySearchPattern = true;
        return this;
      }
    }

    public AString IsSearchPatternWithUpTo10SubPatterns
    {
      get
      {
        _searchPatternWithUpTo10SubPatterns = true;
        return this;
      }
    }

    public AString IsValidRegEx
    {
      get
      {
        _validRegEx = true;
        return this;
      }
    }

    public AString IsWellFormedUri
    {
      get
      {
        _wellFormedUri = true;
        return this;
      }
    }

    public AString IsWellFormedRelativeUri
    {
      get
      {
        _wellFormedRelativeUri = true;
        return this;
      }
    }
  }
}
