/*
 * Holds a shared time constant, the number of seconds in a minute.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    public static class Constants
    {
        public const int SECS_IN_MIN = 60;
    }
}
