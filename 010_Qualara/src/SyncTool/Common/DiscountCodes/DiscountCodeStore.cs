using Qualara.SyncTool.Common.Session;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Qualara.SyncTool.Common.DiscountCodes;

/// <summary>
/// Discount code tables on disk: one JSON file per supplier, under the folder this
/// tool keeps for one tenant of one platform.
/// </summary>
public sealed class DiscountCodeStore
{
    /// <summary>
    /// Shared for the whole process; empty or null disables the store through ForTenant.
    /// </summary>
    public static string? Root { get; set; }

    private static readonly JsonSerializerOptions JsonOptions = new() { WriteIndented = true };

    private readonly string _folder;

    public DiscountCodeStore(string root, string platform, string tenant)
    {
        // Platform and tenant are reduced by SafeSegment, so neither can leave the root.
        _folder = Path.Combine(root, SetupLibrary.SafeSegment(platform), SetupLibrary.SafeSegment(tenant), "discount-codes");
    }

    /// <summary>The store of the given tenant, or null when no storage folder is configured.</summary>
    public static DiscountCodeStore? ForTenant(string? platform, string? tenant) =>
        string.IsNullOrWhiteSpace(Root) ? null : new DiscountCodeStore(Root, platform ?? "_", tenant ?? "_");

    public IReadOnlyList<DiscountCodeTable> List()
    {
        if (!Directory.Exists(_folder))
        {
            return [];
        }

        List<DiscountCodeTable> tables = [];

        foreach (string path in Directory.EnumerateFiles(_folder, "*.json"))
        {
            // Unreadable or foreign JSON files are skipped rather than failing the list.
            if (Read(path) is { } table)
            {
                tables.Add(table);
            }
        }

        // Tables without a supplier name sort by identifier; order follows the current culture.
        return tables.OrderBy(it => it.SupplierName ?? it.SupplierIdentifier, StringComparer.CurrentCultureIgnoreCase).ToList();
    }

    public DiscountCodeTable? Load(string supplierIdentifier)
    {
        if (string.IsNullOrWhiteSpace(supplierIdentifier))
        {
            return null;
        }

        DiscountCodeTable? table = Read(PathOf(supplierIdentifier));

        // The file name carries a reduced form and a short hash of the identifier, so
        // the identifier inside the file is what actually decides.
        return table is not null && string.Equals(table.SupplierIdentifier, supplierIdentifier.Trim(), StringComparison.OrdinalIgnoreCase)
            ? table
            : null;
    }

    public void Save(DiscountCodeTable table)
    {
        Directory.CreateDirectory(_folder);
        // Overwrites the supplier's existing table, since the path depends only on the identifier.
        File.WriteAllText(PathOf(table.SupplierIdentifier), JsonSerializer.Serialize(table, JsonOptions));
    }

    public void Delete(string supplierIdentifier)
    {
        string path = PathOf(supplierIdentifier);

        // Deleting a supplier with no table is a no-op.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    private static DiscountCodeTable? Read(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            return JsonSerializer.Deserialize<DiscountCodeTable>(File.ReadAllText(path));
        }
        catch (JsonException)
        {
            // A different format that happens to be json; not ours.
            return null;
        }
    }

    // The identifier becomes a file name, so it is reduced to a safe segment; the hash
    // keeps two identifiers that reduce to the same segment apart.
    private string PathOf(string supplierIdentifier)
    {
        // Trimmed and upper-cased, so identifiers differing only in case or surrounding spaces
        // share one file, matching Load's case-insensitive check.
        string normalized = supplierIdentifier.Trim().ToUpperInvariant();
        // The first 8 hex characters, i.e. 32 bits, of the SHA-256 of the normalised identifier,
        // lower-cased.
        string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(normalized))).Substring(0, 8).ToLowerInvariant();
        return Path.Combine(_folder, SetupLibrary.SafeSegment(normalized) + "-" + hash + ".json");
    }
}
