/*
 * Two screen layout orientations, VERTICAL and HORIZONTAL, under Percent.View.
 */
namespace Percent.View
{
    public enum ScreenOrientation
    {
        VERTICAL,
        HORIZONTAL
    }
}
