/*
 * Merges several survey setup definitions into one. Add is called repeatedly, and each call
 * overwrites earlier entries that share a key. Build then emits the combined definition. Fields
 * are keyed by system name, survey types are accumulated per type name, questions per field name,
 * and layout items by a composite key.
 */
namespace Qualara.SyncTool.Ai.SurveySetup;

public sealed class SurveyPackageBuilder
{
    private readonly Dictionary<string, SurveyFieldDefinition> _fields = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, TypeAccumulator> _types = new(StringComparer.OrdinalIgnoreCase);

    public bool IsEmpty => _fields.Count == 0 && _types.Count == 0;

    public void Add(SurveySetupDefinition definition)
    {
        if (definition is null)
            return;

        foreach (var field in definition.Fields)
            _fields[field.SystemName] = field;

        foreach (var type in definition.SurveyTypes)
        {
            if (!_types.TryGetValue(type.SystemName, out var acc))
            {
                acc = new TypeAccumulator(type.SystemName);
                _types[type.SystemName] = acc;
            }

            // Display name and printing flag come from the last Add that contained this type, even
            // when that value is blank.
            acc.DisplayName = type.DisplayName;
            acc.IsPrintingSupported = type.IsPrintingSupported;

            foreach (var q in type.Questions)
                acc.Questions[q.FieldSystemName] = q;

            // Once any definition supplies a non-null layout, HasLayout stays true, and later null
            // layouts do not clear items already gathered.
            acc.HasLayout |= type.Layout is not null;
            foreach (var item in type.Layout ?? Enumerable.Empty<SurveyLayoutItemDefinition>())
                acc.Layout[LayoutKey(item)] = item;
        }
    }

    public SurveySetupDefinition Build()
    {
        return new SurveySetupDefinition
        {
            Fields = _fields.Values.ToList(),
            SurveyTypes = _types.Values.Select(a => new SurveyTypeDefinition
            {
                SystemName = a.SystemName,
                DisplayName = a.DisplayName,
                IsPrintingSupported = a.IsPrintingSupported,
                Questions = a.Questions.Values.ToList(),
                Layout = a.HasLayout ? a.Layout.Values.ToList() : null
            }).ToList()
        };
    }

    /// <summary>
    /// Items equal in all five parts collapse into one. Because the layout dictionary compares
    /// ordinally, texts differing only in case stay as separate items.
    /// </summary>
    private static string LayoutKey(SurveyLayoutItemDefinition item) =>
        $"{item.Kind}|{item.FieldSystemName}|{item.Text}|{item.Column}|{item.Row}";

    private sealed class TypeAccumulator
    {
        public TypeAccumulator(string systemName)
        {
            SystemName = systemName;
        }

        public string SystemName { get; }
        public string DisplayName { get; set; } = "";
        public bool IsPrintingSupported { get; set; } = true;
        public Dictionary<string, SurveyQuestionDefinition> Questions { get; } = new(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, SurveyLayoutItemDefinition> Layout { get; } = new(StringComparer.Ordinal);
        public bool HasLayout { get; set; }
    }
}
