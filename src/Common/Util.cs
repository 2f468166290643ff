using System;

namespace Common
{
    public static class Util
    {
        /// <summary>
        /// Seconds since the Unix epoch, in UTC.
        /// </summary>
        public static int now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
