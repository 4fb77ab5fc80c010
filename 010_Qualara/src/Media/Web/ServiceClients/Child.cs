namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Represents a child entry.
/// </summary>
public class Child
{
  /// <summary>
  /// Get or set the Id.
  /// </summary>
  public int Id
  {
    // Plain settable data holder; an unset Id stays 0.
    get;
    set;
  }

  /// <summary>
  /// Get or set the Kind.
  /// </summary>
  public ChildKind Kind
  {
    // An unset Kind takes the enum's default value.
    get;
    set;
  }
}
