/*
 * Suggest reads the first rows of a native CSV or Excel step that has a header row, then writes
 * the located header row into the step's HeaderRow parameter or clears an old value. Describe then
 * turns the source's header row number and the HeaderRowChange from Suggest into a localized note.
 * Suggest must run first for a cleared value to be reported. Neither method lets an exception out.
 */
using System;
using System.IO;
using static Qualara.SyncTool.Actions.BaseClasses.BaseImportActionParameterNames;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using FileType = SyncTool.Sync.BaseClasses.FileType;

namespace Qualara.SyncTool.Common.Session;

/// Aligns the HeaderRow parameter of a CSV or Excel import step with the header row found in the file.
public static class HeaderRowSetup
{
    public static HeaderRowChange Suggest(ModelController modelController, StepSettings step)
    {
        if (step == null
            || !step.IsNativeFile
            || (step.FileType != FileType.CSV && step.FileType != FileType.Excel)
            || !step.FirstRowIsHeader)
        {
            return HeaderRowChange.None;
        }

        modelController.BuildParametersSource();

        var parameter = step.GetParameterInfo(HeaderRow);
        var existing = parameter?.ParameterValue?.Trim();
        // A missing parameter, or a value of auto in any casing after trimming, leaves the step
        // untouched.
        if (parameter == null || string.Equals(existing, "auto", StringComparison.OrdinalIgnoreCase))
        {
            return HeaderRowChange.None;
        }

        try
        {
            var options = FileDataSourceFactory.OptionsFor(step);
            var firstRows = step.FileType == FileType.Excel
                ? new ExcelFileDataSource(options).ReadFirstRows()
                : new CsvFileDataSource(options).ReadFirstRows();

            var found = HeaderRowLocator.Suggest(firstRows);
            // Any suggestion that deconstructs into two parts wins: its second part becomes the
            // parameter value, and the change reports Set with nothing cleared.
            if (found is (_, var value))
            {
                parameter.ParameterValue = value;
                return new HeaderRowChange(true, null);
            }

            if (string.IsNullOrEmpty(existing))
            {
                return HeaderRowChange.None; // already empty, nothing to clear
            }
            // With no suggestion, a non-empty old value is cleared and returned as ClearedValue so
            // that Describe can name it.
            parameter.ParameterValue = string.Empty;
            return new HeaderRowChange(false, existing);
        }
        catch (Exception exc)
        {
            modelController.Logger.Warn($"[HeaderRow] Could not look for the header row: {exc.Message}");
            return HeaderRowChange.None;
        }
    }

    /// Describes the header row the file source uses, or null when there is nothing to report.
    public static string? Describe(StepSettings step, HeaderRowChange change, Func<string, string> text)
    {
        // Unlike Suggest, this also needs FileMode and an existing file, taken as the first match
        // of the path or the path itself.
        if (step == null
            || !step.IsNativeFile
            || !step.FileMode
            || (step.FileType != FileType.CSV && step.FileType != FileType.Excel)
            || !File.Exists(InputFileSet.FirstMatchOrSelf(step.FullPath)))
        {
            return null;
        }

        var existing = step.GetParameterValue(HeaderRow)?.Trim();
        try
        {
            using IFileDataSource source = FileDataSourceFactory.Create(step);
            var (number, notFound) = source is ExcelFileDataSource excel ? (excel.HeaderRowNumber, excel.HeaderTextNotFound)
                : source is CsvFileDataSource csv ? (csv.HeaderRowNumber, csv.HeaderTextNotFound)
                : (1, false);

            // Notes are chosen in this order: a cleared value first, then header text not found,
            // then a row past 1, and row 1 with nothing cleared gives null. For example, row 3
            // after Suggest set the value gives the adjusted note with 3 and the current value.
            if (change.ClearedValue != null)
            {
                return string.Format(text("InputHeaderRowClearedNote"), change.ClearedValue);
            }
            if (notFound)
            {
                return string.Format(text("InputHeaderRowNotFoundNote"), number, existing);
            }
            return number > 1
                ? string.Format(text(change.Set ? "InputHeaderRowAdjustedNote" : "InputHeaderRowNote"), number, existing)
                : null;
        }
        catch (Exception exc)
        {
            return exc.Message;
        }
    }
}
