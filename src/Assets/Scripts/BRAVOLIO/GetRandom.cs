/*
 * Draws distinct random integers from an inclusive range. A pool is filled with every value and
 * each pick is removed from it, so no value can come out twice.
 */
using System.Collections.Generic;

namespace BRAVOLIO
{
    /// <summary>
    /// 随机数工具
    /// </summary>
    public static class GetRandom
    {
        private static System.Random m_Random = new System.Random();

        /// <summary>
        /// 在[min, max]中取count个不重复的随机数
        /// </summary>
        public static List<int> RandomNumber(int count, int min, int max)
        {
            List<int> pool = new List<int>();
            for (int i = min; i <= max; i++)
            {
                pool.Add(i);
            }
            List<int> result = new List<int>();
            // Count 3 over [1, 5] returns three of 1 to 5 in random order. A count above the range
            // size stops when the pool empties, so fewer values come back, and min above max
            // returns an empty list.
            while (result.Count < count && pool.Count > 0)
            {
                int index = m_Random.Next(pool.Count);
                result.Add(pool[index]);
                pool.RemoveAt(index);
            }
            return result;
        }
    }
}
