/*
 * Names a user by a numeric id and a name, both set only through the constructor.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.System.Identity;

[PublicModel]
public class UserDescriptor
{
    /// <summary>
    /// Shared placeholder with id 0 and an empty name; the class does not override Equals, so a
    /// comparison with it matches by reference only.
    /// </summary>
    public static readonly UserDescriptor Empty = new(0, string.Empty);

    public int Id { get; private set; }

    public string Name { get; private set; }

    public UserDescriptor(int id, string name)
    {
        Id = id;
        Name = name;
    }

    public override string ToString() => $"{nameof(Id)}={Id} {nameof(Name)}={Name}";
}
