/*
 * Keeps the schema.ini in a CSV source's directory in step with the step settings.
 * UpdateSchemaFileIfNeeded builds a section headed by the bracketed file name and puts it in place
 * of that file's existing section, or appends it if there is none. The file is written, through a
 * temporary file, only when its lines change. Non-CSV steps and blank or missing directories
 * return without touching anything.
 */
using SyncTool.Sync.BaseClasses;
using Qualara.Core.Contract.Logging;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.OleDbConnector;

public class SchemaIniManager
{
    private readonly ILog _logger;
    /// <summary>
    /// Serialises updates made through the same instance, so one update's read and write of
    /// schema.ini cannot interleave with another's.
    /// </summary>
    private readonly Lock _lockUpdateSchema = new();

    public SchemaIniManager(ILog logger)
    {
        _logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public void UpdateSchemaFileIfNeeded(StepSettings stepSettings)
    {
        if (stepSettings == null)
        {
            throw new ArgumentNullException(nameof(stepSettings));
        }

        lock (_lockUpdateSchema)
        {
            if (stepSettings.FileType != FileType.CSV)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(stepSettings.DirectoryName) ||
                !Directory.Exists(stepSettings.DirectoryName))
            {
                return;
            }

            var schemaIniFileName = Path.Combine(stepSettings.DirectoryName, "schema.ini");
            var fileKey = $"[{stepSettings.FileName}]";

            _logger.Debug($"[SchemaIniManager] Updating schema for {fileKey}");

            if (!File.Exists(schemaIniFileName))
            {
                CreateEmptySchemaFile(schemaIniFileName);
            }

            var existingLines = File.ReadAllLines(schemaIniFileName).ToList();
            var newSection = BuildSchemaSection(stepSettings);

            var updatedLines = UpdateSchemaSection(existingLines, fileKey, newSection);

            // Comparing line by line avoids rewriting a file whose content is unchanged.
            if (!existingLines.SequenceEqual(updatedLines))
            {
                var tempFile = schemaIniFileName + ".tmp";
                File.WriteAllLines(tempFile, updatedLines);

                try
                {
                    // File.Replace swaps the temporary file into place without keeping a backup.
                    // If it throws, the content is copied over the target and the temporary file
                    // is deleted.
                    File.Replace(tempFile, schemaIniFileName, null);
                }
                catch
                {
                    File.Copy(tempFile, schemaIniFileName, overwrite: true);
                    File.Delete(tempFile);
                }

                _logger.Debug("[SchemaIniManager] schema.ini updated at " + schemaIniFileName + "\n" + string.Join("\n", updatedLines));
            }
            else
            {
                _logger.Debug("[SchemaIniManager] schema.ini unchanged at " + schemaIniFileName);
            }
        }
    }

    private void CreateEmptySchemaFile(string schemaIniFileName)
    {
        File.WriteAllText(schemaIniFileName, string.Empty);
        _logger.Debug($"[SchemaIniManager] Created empty schema.ini at {schemaIniFileName}");
    }

    /// <summary>
    /// CharacterSet defaults to 65001 when blank, and MaxScanRows 0 and a header row are preset.
    /// Each CsvColumnSetup line of the form key=value overrides a key case-insensitively or adds a
    /// new one. Lines without = are ignored, and only the first = splits. Overriding keeps the
    /// original key spelling, so format=CSVDelimited is written as Format=CSVDelimited.
    /// </summary>
    private List<string> BuildSchemaSection(StepSettings stepSettings)
    {
        var lines = new List<string>();

        var fileKey = $"[{stepSettings.FileName}]";
        var charset = string.IsNullOrWhiteSpace(stepSettings.CharacterSet)
            ? "65001"
            : stepSettings.CharacterSet;

        var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Format"] = $"Delimited({stepSettings.Delimiter})",
            ["DecimalSymbol"] = stepSettings.DecimalSeparator,
            ["MaxScanRows"] = "0",
            ["ColNameHeader"] = "True",
            ["CharacterSet"] = charset
        };

        // CSV column setup: add or override any additional keys
        if (!string.IsNullOrWhiteSpace(stepSettings.CsvColumnSetup))
        {
            foreach (var line in stepSettings.CsvColumnSetup.Split(
                ["\r\n", "\n"],
                StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Split(['='], 2);
                if (parts.Length == 2)
                {
                    var key = parts[0].Trim();
                    var value = parts[1].Trim();
                    settings[key] = value;
                }
            }
        }

        lines.Add(fileKey);
        lines.AddRange(settings.Select(kvp => $"{kvp.Key}={kvp.Value}"));

        return lines;
    }

    /// <summary>
    /// Finds the header by exact, case-sensitive line match. It removes the header and every
    /// following line up to the next line starting with [, then inserts the new section at that
    /// index, or appends it when the header is absent. Example: with [a.csv], Format=X, [b.csv],
    /// the first two lines are removed and the new section is inserted before [b.csv].
    /// </summary>
    private List<string> UpdateSchemaSection(List<string> schemaLines, string fileKey, List<string> newSection)
    {
        var updatedLines = new List<string>(schemaLines);

        var index = updatedLines.IndexOf(fileKey);
        if (index >= 0)
        {
            // Remove old section
            updatedLines.RemoveAt(index);
            while (updatedLines.Count > index && !updatedLines[index].StartsWith("["))
            {
                updatedLines.RemoveAt(index);
            }
        }

        // Insert new section at the old position, or append it at the end
        var insertIndex = index >= 0 ? index : updatedLines.Count;
        updatedLines.InsertRange(insertIndex, newSection);

        return updatedLines;
    }
}
