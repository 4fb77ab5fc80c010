/*
 * Build turns the option objects of the active step into flat editable parameters, using four
 * fixed field tables, chosen by the model's Support flags, that name the properties to read
 * through reflection. Each OptionParam keeps the ParameterInfo shown for editing plus its target
 * object and property, and WriteBack converts the edited text back according to the field's Kind.
 * Field names repeat across tables, so a shared set keeps only the first occurrence, taken in the
 * order export, FTP, email, SharePoint. Values are read once in Build, and edits reach the options
 * only when WriteBack is called.
 */
using System;
using System.Collections.Generic;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Common.Session;

public static class OptionParameterAdapter
{
    /// <summary>
    /// Collects the editable options of the active step as parameters, each name only once.
    /// </summary>
    public static IReadOnlyList<OptionParam> Build(Model model)
    {
        // A missing Settings or active step yields an empty list rather than null.
        StepSettings? step = model.Settings?.ActiveStepSettings;
        List<OptionParam> result = new List<OptionParam>();
        if (step == null)
        {
            return result;
        }

        // This set is shared by every AddFields call, so table order decides ownership: with FTP
        // and SharePoint both on, SharePoint's LocalFilePath and LocalFileMask are skipped and
        // those names stay bound to the export options object.
        HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
        ExportCustomSqlOptions options = step.ExportCustomSqlOptions;
        if (model.SupportExport)
        {
            AddFields(options, ExportFields);
        }
        if (model.SupportFtp)
        {
            AddFields(options, FtpFields);
        }
        if (model.SupportEmail)
        {
            AddFields(options, EmailFields);
        }
        if (model.SupportSharePoint)
        {
            AddFields(step.SharePointOptions, SharePointFields);
        }
        return result;

        // A null target skips its whole table without marking any name as seen, so a later table
        // can still claim those names.
        void AddFields(object? target, IEnumerable<Field> fields)
        {
            if (target == null)
            {
                return;
            }
            foreach (Field field in fields)
            {
                if (seen.Add(field.Name))
                {
                    // Create throws when the target type lacks the named property, and that
                    // exception propagates out of Build.
                    result.Add(OptionParam.Create(target, field));
                }
            }
        }
    }

    private static readonly Field[] ExportFields =
    {
        new Field("Format", Kind.Str),
        new Field("CultureName", Kind.Str),
        new Field("FieldSeparator", Kind.Str),
        new Field("QuoteCharacter", Kind.Str),
        new Field("DecimalFormat", Kind.Str),
        new Field("BooleanTrue", Kind.Str),
        new Field("BooleanFalse", Kind.Str),
        new Field("DateFormat", Kind.Str),
        new Field("Encoding", Kind.Str),
        new Field("TextCodePage", Kind.Int),
        new Field("FirstRowIsHeader", Kind.Bool),
        new Field("XmlOutputElement", Kind.Str),
        new Field("OutputDirectoryName", Kind.Str),
        new Field("OutputFileName", Kind.Str),
    };

    /// <summary>
    /// Port is a Str field here and in the email table, so it is written back as plain text.
    /// </summary>
    private static readonly Field[] FtpFields =
    {
        new Field("FtpType", Kind.Enum),
        new Field("FtpHost", Kind.Str),
        new Field("Port", Kind.Str),
        new Field("FtpUserName", Kind.Str),
        new Field("FtpPassword", Kind.Str),
        new Field("FtpPrivateKeyFile", Kind.Str),
        new Field("FtpPrivateKeyPassword", Kind.Str),
        new Field("LocalFilePath", Kind.Str),
        new Field("LocalFileMask", Kind.Str),
        new Field("RemoteFilePath", Kind.Str),
        new Field("RemoteFileMask", Kind.Str),
        new Field("DeleteSource", Kind.Bool),
    };

    private static readonly Field[] EmailFields =
    {
        new Field("SmtpServer", Kind.Str),
        new Field("SmtpUser", Kind.Str),
        new Field("SmtpPassword", Kind.Str),
        new Field("Port", Kind.Str),
        new Field("FromEmailAddress", Kind.Str),
        new Field("ToEmailAddress", Kind.Str),
        new Field("BccEmailAddress", Kind.Str),
        new Field("Subject", Kind.Str),
        new Field("Body", Kind.Str),
        new Field("LocalFilePath", Kind.Str),
        new Field("LocalFileMask", Kind.Str),
    };

    private static readonly Field[] SharePointFields =
    {
        new Field("Url", Kind.Str),
        new Field("User", Kind.Str),
        new Field("Password", Kind.Str),
        new Field("RemotePath", Kind.Str),
        new Field("LocalFilePath", Kind.Str),
        new Field("LocalFileMask", Kind.Str),
    };

    internal sealed record Field(string Name, Kind Kind);

    /// <summary>
    /// Only Bool maps to a Boolean parameter; the other kinds show as String and differ only in how
    /// WriteBack converts them.
    /// </summary>
    internal enum Kind
    {
        Str = 0,
        Bool = 1,
        Int = 2,
        Enum = 3,
    }

    /// <summary>
    /// One editable single-value option, exposed as one ParameterInfo. Writes it back to its option property on demand.
    /// </summary>
    public sealed class OptionParam
    {
        public required ParameterInfo Parameter { get; init; }
        private object Target { get; init; } = default!;
        private System.Reflection.PropertyInfo Property { get; init; } = default!;
        private Kind Kind { get; init; }

        /// <summary>Build an <see cref="OptionParam"/> for one named property, reading its current value into the parameter.</summary>
        internal static OptionParam Create(object target, Field field)
        {
            // The lookup is by exact, case-sensitive name among public properties.
            System.Reflection.PropertyInfo property = target.GetType().GetProperty(field.Name)
                ?? throw new InvalidOperationException($"Option type {target.GetType().Name} has no property '{field.Name}'.");
            string value = ToText(property.GetValue(target), field.Kind);
            // Every parameter allows overwrite and starts with the property's current value as
            // text; for example, a true bool becomes true and a null string becomes empty.
            ParameterInfo parameter = new ParameterInfo
            {
                ParameterName = field.Name,
                ParameterType = field.Kind == Kind.Bool ? ParameterType.Boolean : ParameterType.String,
                ParameterValue = value,
                SupportOverwrite = true,
            };
            return new OptionParam { Parameter = parameter, Target = target, Property = property, Kind = field.Kind };
        }

        /// <summary>
        /// Writes <see cref="Parameter.ParameterValue"/>
        /// back to the owner property, silently keeping the old value when the control
        /// text does not match the property type (a partially typed number).
        /// </summary>
        public void WriteBack()
        {
            string text = Parameter.ParameterValue;
            switch (Kind)
            {
                case Kind.Bool:
                    // Any text that does not parse as true writes false, so yes or a blank field
                    // both store false.
                    Property.SetValue(Target, bool.TryParse(text, out bool boolean) && boolean);
                    break;
                case Kind.Int:
                    // Text that is not an invariant-culture integer, such as 12a, is written as
                    // null instead of a number.
                    Property.SetValue(Target, int.TryParse(text, System.Globalization.NumberStyles.Integer,
                        System.Globalization.CultureInfo.InvariantCulture, out int number) ? number : default(int?));
                    break;
                case Kind.Enum:
                    // Blank or unmatched text leaves the property as it was, and names match in
                    // any casing.
                    if (!string.IsNullOrWhiteSpace(text) && Enum.TryParse(Property.PropertyType, text, ignoreCase: true, out object? value))
                    {
                        Property.SetValue(Target, value);
                    }
                    break;
                default:
                    // Str fields take the text as is, including an empty string.
                    Property.SetValue(Target, text);
                    break;
            }
        }

        /// <summary>Render a property value as the text a parameter row holds; bool uses the lower-case spelling.</summary>
        private static string ToText(object? value, Kind kind)
            => kind == Kind.Bool
                ? (value is bool b && b ? "true" : "false")
                : value?.ToString() ?? string.Empty;
    }
}
