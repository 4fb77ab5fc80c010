namespace Qualara.PointOfSale.OfflinePos.Shared.Components;

/// <summary>Where the help page of a help tag is, for <see cref="HelpLink"/>.</summary>
public interface IHelpLinks
{
    string Title { get; }

    /// <summary>The page of the tag, or null when it has none.</summary>
    Task<string?> UrlAsync(string helpTag);
}
