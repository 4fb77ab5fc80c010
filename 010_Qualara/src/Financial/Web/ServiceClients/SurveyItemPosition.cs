namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Grid placement of a survey item given by its Row and Column, each with a span.
/// </summary>
public class SurveyItemPosition
{
    public int Column { get; set; }
    public int ColumnSpan { get; set; }
    public int Row { get; set; }
    public int RowSpan { get; set; }
}
