/*
 * Works on lists of fixed-width fields without changing them. It counts how many fields cover each
 * column, detects overlaps and reports the first naming or range problem. It also creates new
 * fields with unique numbered names, finds where a field falls in start/end order, and compares
 * two layouts. Normalize and CloneAll hand back copies, so callers can edit the result without
 * touching their own fields.
 */
namespace Qualara.SyncTool.Sync.BaseClasses;

/// <summary>
/// Assorted operations on a fixed-width field layout.
/// </summary>
/// <remarks>
/// Positions are 1-based and inclusive, the way fixed-width files are specified.
/// </remarks>
public static class FixedWidthLayout
{
    /// <summary>
    /// One entry per column, holding how many fields cover that column.
    /// </summary>
    public static int[] Coverage(IEnumerable<FixedWidthField> fields, int width)
    {
        // A negative width gives an empty array, and positions past the width are cut off. For
        // example, with width 5, a field 4..8 adds to counts[3] and counts[4] only.
        var counts = new int[Math.Max(0, width)];
        foreach (var field in fields.Where(it => it.HasValidRange))
            for (var position = field.Start; position <= Math.Min(field.End, counts.Length); position++)
                counts[position - 1]++;

        return counts;
    }

    /// <summary>
    /// Does any column belong to two fields?
    /// </summary>
    public static bool HasOverlap(IReadOnlyList<FixedWidthField> fields)
    {
        // Invalid ranges are ignored. Each field is compared with the largest End among all
        // earlier ones, so 1..10, 3..4, 8..12 overlaps because 8 <= 10.
        var ordered = fields.Where(it => it.HasValidRange).OrderBy(it => it.Start).ToList();
        for (var i = 1; i < ordered.Count; i++)
            if (ordered[i].Start <= ordered.Take(i).Max(it => it.End))
                return true;

        return false;
    }

    public static (FixedWidthField? Field, FixedWidthProblem Problem) FirstProblem(IReadOnlyList<FixedWidthField> fields)
    {
        // Fields are checked in list order, each for missing name, then duplicate name (trimmed,
        // case-insensitive), then range. A duplicate is reported on its second occurrence, and an
        // empty list gives None.
        var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var field in fields)
        {
            var name = field.Name?.Trim();
            if (string.IsNullOrEmpty(name))
                return (field, FixedWidthProblem.MissingName);

            if (!names.Add(name))
                return (field, FixedWidthProblem.DuplicateName);

            if (!field.HasValidRange)
                return (field, FixedWidthProblem.InvalidRange);
        }

        return (null, FixedWidthProblem.None);
    }

    public static bool CanAdd(IReadOnlyList<FixedWidthField> fields)
    {
        return FirstProblem(fields).Problem == FixedWidthProblem.None;
    }

    /// <summary>
    /// A new field spanning the two positions, given in either order.
    /// </summary>
    public static FixedWidthField FromSelection(IReadOnlyList<FixedWidthField> fields, int position1, int position2, string namePrefix)
    {
        // Positions are clamped to at least 1, so selecting 12 then 5 gives 5..12, and 0..3 gives
        // 1..3.
        return new FixedWidthField
        {
            Name = NextName(fields, namePrefix),
            Start = Math.Max(1, Math.Min(position1, position2)),
            End = Math.Max(1, Math.Max(position1, position2))
        };
    }

    /// <summary>
    /// A new field starting right after the last valid field, with End 0, so its range has to be
    /// filled in before it is valid.
    /// </summary>
    public static FixedWidthField Blank(IReadOnlyList<FixedWidthField> fields, string namePrefix)
    {
        // Start is one past the largest End of the valid fields, or 1 when there are none.
        return new FixedWidthField
        {
            Name = NextName(fields, namePrefix),
            Start = fields.Where(it => it.HasValidRange).Select(it => it.End + 1).DefaultIfEmpty(1).Max(),
            End = 0
        };
    }

    private static string NextName(IReadOnlyList<FixedWidthField> fields, string namePrefix)
    {
        var number = 1;
        // Takes the lowest free number. With prefix "Field" and existing "field1" and "Field3", it
        // returns "Field2".
        while (fields.Any(it => string.Equals(it.Name?.Trim(), namePrefix + number, StringComparison.OrdinalIgnoreCase)))
            number++;

        return namePrefix + number;
    }

    public static int OrderedIndex(IReadOnlyList<FixedWidthField> fields, FixedWidthField field)
    {
        // Counts the other fields that sort before this one by Start, then End. A field with the
        // same Start and End counts as before, so the result places this field after it.
        return fields.Where(it => !ReferenceEquals(it, field))
                     .Count(it => it.Start < field.Start || it.Start == field.Start && it.End <= field.End);
    }

    public static bool AreSame(IEnumerable<FixedWidthField> fields, IEnumerable<FixedWidthField> other)
    {
        // Ignores list order and surrounding spaces in names, but compares names case-sensitively,
        // unlike the duplicate check in FirstProblem.
        return Normalize(fields).Select(Key).SequenceEqual(Normalize(other).Select(Key));
    }

    private static (string Name, int Start, int End) Key(FixedWidthField field)
    {
        return (field.Name, field.Start, field.End);
    }

    public static List<FixedWidthField> Normalize(IEnumerable<FixedWidthField> fields)
    {
        return fields.Select(it =>
                     {
                         // Trimming is done on a clone so the caller's fields keep their names.
                         var field = it.Clone();
                         field.Name = field.Name?.Trim();
                         return field;
                     })
                     .OrderBy(it => it.Start)
                     .ThenBy(it => it.End)
                     .ToList();
    }

    public static List<FixedWidthField> CloneAll(IEnumerable<FixedWidthField>? fields)
    {
        // A null input gives an empty list rather than null.
        return fields?.Select(it => it.Clone()).ToList() ?? new List<FixedWidthField>();
    }
}
