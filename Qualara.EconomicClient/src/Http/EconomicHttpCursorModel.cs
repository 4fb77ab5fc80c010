/*
 * Holds an optional cursor for cursor-based listing; a null cursor sends no cursor parameter.
 */
namespace Qualara.EconomicClient.Http
{
    public class EconomicHttpCursorModel
    {
        public int? Cursor { get; set; }

        public EconomicHttpCursorModel(int? cursor)
        {
            Cursor = cursor;
        }
    }
}
