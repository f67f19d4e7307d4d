/*
 * Defines four named values, one for each corner of a rectangle.
 */
namespace mset
{
    public enum Corner
    {
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
