#region

using System.Runtime.Serialization;
using System.Text;

#endregion

namespace Qualara.SyncTool.Sync.BaseClasses;

/// <summary>
/// A named set of key=value pairs stored in a single string.
/// </summary>
[DataContract]
public class GlobalParameterValueSetInfo
{
    [DataMember]
    public string ValueSetName { get; set; } = string.Empty;
    [DataMember]
    public string Values { get; set; } = string.Empty;

    /// <summary>
    /// The value set's pairs, escaping and order as stored in <see cref="Values" /> (keys and values
    /// separated by =, pairs separated by ;, a ; doubled inside a key or value).
    /// </summary>
    public static IReadOnlyList<KeyValuePair<string, string>> ParseValues(string values)
    {
        var result = new List<KeyValuePair<string, string>>();
        if (string.IsNullOrEmpty(values))
            return result;

        var entry = new StringBuilder();
        for (var i = 0; i < values.Length; i++)
        {
            if (values[i] != ';')
            {
                entry.Append(values[i]);
                continue;
            }

            // A doubled ; is a literal ; inside the entry, not a pair separator.
            if (i + 1 < values.Length && values[i + 1] == ';')
            {
                entry.Append(';');
                i++;
                continue;
            }

            AddEntry(entry, result);
        }

        // The last pair may lack a trailing ;, so what is left is added too.
        AddEntry(entry, result);

        return result;
    }

    /// <summary>
    /// The value set's pairs as stored in <see cref="Values" /> - escaping, order and the ;
    /// after the last pair as <see cref="ParseValues" /> finds them.
    /// </summary>
    public static string BuildValues(IEnumerable<KeyValuePair<string, string>> values)
    {
        // Only ; is escaped, so a key containing = will be split at that = when parsed back.
        return string.Concat(values.Select(it => Escape(it.Key) + "=" + Escape(it.Value) + ";"));
    }

    private static string Escape(string text)
    {
        return (text ?? string.Empty).Replace(";", ";;");
    }

    private static void AddEntry(StringBuilder entry, List<KeyValuePair<string, string>> result)
    {
        var text = entry.ToString();
        entry.Clear();
        var separator = text.IndexOf('=');
        // Entries without = or with an empty key are dropped; "a=b=c" gives key "a" and value
        // "b=c".
        if (separator > 0)
            result.Add(new KeyValuePair<string, string>(text.Substring(0, separator), text.Substring(separator + 1)));
    }
}
