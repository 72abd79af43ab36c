/*
 * Defines the Side enum: NONE plus the MAIN, LEFT and RIGHT positions.
 */
namespace Module032
{
    public enum Side
    {
        NONE, MAIN, LEFT, RIGHT
    }
}
