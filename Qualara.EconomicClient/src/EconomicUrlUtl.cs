/*
 * Escapes characters in a URL segment by replacing each mapped character with its number between
 * underscores.
 */
namespace Qualara.EconomicClient;

public static class EconomicUrlUtl
{
    /// <summary>
    /// Underscore is mapped too, so every underscore in the output belongs to an escape.
    /// </summary>
    private static readonly Dictionary<char,int> _charEncodingMap = new()
    {
        {'<',0}, {'>',1}, {'*',2}, {'%',3}, {':',4}, {'&',5}, {'/',6},
        { '\\',55}, {'_',56},{' ',57},
        {'?', 10}, {'.', 11},{'#', 12}, {'+', 13}
    };

    public static string EncodeUrlPart(string source)
    {
        // Example: "a/b c" becomes "a_6_b_57_c"; unmapped characters pass through unchanged.
        var encodedParts = source.Select(it =>
            _charEncodingMap.ContainsKey(it) ?
                    $"_{_charEncodingMap[it]}_" :
                    $"{it}"
        );
        return string.Join("", encodedParts);
    }
}
