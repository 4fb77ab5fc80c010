/*
 * Holds an email address, a display name and an optional actor id; after construction only the
 * email can change, and ToString shows the name followed by the email in parentheses.
 */
namespace Qualara.Core.Contract.Api;

using Attributes;

[PublicModel]
public class EmailAndName
{
	public EmailAndName() { }

	public EmailAndName(string email, string name, int? actorId)
	{
		Email = email;
		Name = name;
		ActorId = actorId;
	}

	public EmailAndName(string email, string name)
	{
		Email = email;
		Name = name;
	}

	/// <summary>
	/// Chains to the three-argument constructor, so Name is empty rather than null.
	/// </summary>
	public EmailAndName(string email) : this(email, string.Empty, null) { }

	public string Email { get; private set; }
	public string Name { get; private set; }
	public int? ActorId { get; private set; }

	public void UpdateEmail(string email)
	{
		Email = email;
	}

	public override string ToString()
	{
		return Name + " (" + Email + ")";
	}
}
