using SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.DataProviders;

/// <summary>
/// Builds the native <see cref="IFileDataSource"/> for an import step from its <see cref="StepSettings"/>.
/// </summary>
public static class FileDataSourceFactory
{
  /// <summary>The file reader options for a step, with the configured source path resolved.</summary>
  public static FileDataSourceOptions OptionsFor(StepSettings step) =>
    new()
    {
      // Resolves the saved deck-local name / folder / wildcard / list to concrete files; the data
      // sources don't interpret input-set syntax themselves.
      FilePath = InputFileSet.FirstMatchOrSelf(step.FullPath),
      Delimiter = step.Delimiter,
      FirstRowIsHeader = step.FirstRowIsHeader,
      CharacterSet = step.CharacterSet,
      DecimalSeparator = step.DecimalSeparator,
      SheetName = step.TableName,
      FixedWidthFields = step.FixedWidthFields,
      HeaderRow = step.GetParameterValue(BaseImportActionParameterNames.HeaderRow)
    };

  /// <summary>Create the data source for the step's configured file type.</summary>
  public static IFileDataSource Create(StepSettings step)
  {
    var options = OptionsFor(step);
    // None and SQL are listed explicitly so that ExhaustiveMatching sees every enum member
    // handled. Its default arm is reached only for an undefined enum value.
    IFileDataSource dataSource = step.FileType switch
    {
      FileType.CSV => new CsvFileDataSource(options),
      FileType.Excel => new ExcelFileDataSource(options),
      FileType.Xml => new XmlFileDataSource(options),
      FileType.FixedWidth => new FixedWidthFileDataSource(options),
      FileType.None or FileType.SQL => throw new NotSupportedException($"The native file provider does not support file type '{step.FileType}'."),
      _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(step.FileType)
    };
    return dataSource;
  }
}
