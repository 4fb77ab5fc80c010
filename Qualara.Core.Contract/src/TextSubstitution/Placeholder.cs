/*
 * A substitution token with a default spelling and an optional Danish spelling, plus a transient
 * flag that can be changed fluently after construction.
 */
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.TextSubstitution;

[PublicModel]
public class Placeholder
{
    public Placeholder(string defaultToken, string tokenInDanish = null)
    {
        DefaultToken = defaultToken;
        TokenInDanish = tokenInDanish;
        // Every new placeholder starts transient; WithIsTransientField is the only way to clear
        // the flag.
        IsTransientField = true;
    }
        
    public string DefaultToken { get; set; }
    public string TokenInDanish { get; private set; }
    public bool IsTransientField { get; private set; }

    public static Placeholder Create(string defaultToken, string tokenInDanish)
    {
        return new Placeholder(defaultToken, tokenInDanish);
    }
        
    public IList<string> GetValues()
    {
        // Always has two entries, and the second is null when no Danish token was given.
        return new List<string> { DefaultToken, TokenInDanish};
    }

    public Placeholder WithIsTransientField(bool isTransientField)
    {
        IsTransientField = isTransientField;
        return this; // Fluent API
    }
}
