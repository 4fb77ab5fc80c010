/*
 * Holds CSV parse output, either parsed rows or per-row errors. Success rests only on Errors being
 * empty, so a default instance or one from CreateSuccess counts as succeeded, while CreateFailed
 * leaves Result as an empty list.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Api.Response.Result;

public class CsvParserResult<T>
{
    public IList<T> Result { get; private set; } = new List<T>();
    public IList<CsvParseError> Errors { get; private set; } = new List<CsvParseError>();
    public bool IsSuccess => !this.Errors.Any();

    public static CsvParserResult<T> CreateFailed(List<CsvParseError> csvErrors) =>
        new CsvParserResult<T> { Errors = csvErrors };

    public static CsvParserResult<T> CreateSuccess(List<T> results) =>
        new CsvParserResult<T> { Result = results };
}

[PublicModel]
public class CsvParseError
{
    public int RowId = 0;
    public required string Error;

    public static CsvParseError Create(int rowIndex, string errorMessage) =>
        new CsvParseError { RowId = rowIndex, Error = errorMessage };
}
