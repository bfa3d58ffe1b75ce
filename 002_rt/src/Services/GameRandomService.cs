/*
 * Wraps one Random seeded from the clock; Random(min, max) serializes access through a lock and
 * treats max as inclusive, so Random(0, 100) yields any of 101 values.
 */
using System;

namespace ELBELIA.RT.Services
{
    public static class GameRandomService
    {
        #region Private Members

        private static readonly object _locker = new object();
        private static readonly Random _random = new Random((int)DateTime.Now.Ticks);

        #endregion

        #region Public Methods

        public static Random GetRandomizer()
        {
            return _random;
        }

        public static int Random(int min = 1, int max = 100)
        {
            lock (_locker)
            {
                // Next excludes its upper bound, so max + 1 makes max itself reachable.
                return _random.Next(min, max + 1);
            }
        }

        #endregion
    }
}
