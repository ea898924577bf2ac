/*
 * Inclusive integer ranges, built with the To extension as in 3.To(7) and tested with In; both 3
 * and 7 count as inside.
 */
namespace Helper
{
    public class Range
    {
        public int Lower { get; set; }

        public int Upper { get; set; }
    }

    public static class Ext
    {
        public static Range To(this int lower, int upper)
        {
            return new Range { Lower = lower, Upper = upper };
        }

        public static bool In(this int n, Range r)
        {
            return n >= r.Lower && n <= r.Upper;
        }
    }
}
