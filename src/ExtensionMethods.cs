// Text form of positions in the level layouts: "x,y,z" with the invariant culture.
using System.Globalization;
using UnityEngine;

namespace ExtensionMethods
{
    public static class MyExtensions
    {
        /// <summary>
        /// The "R" format parses back to the same float, and the invariant culture keeps '.' for
        /// decimals, so (1.5, -2, 0) gives "1.5,-2,0".
        /// </summary>
        public static string MyString(this Vector3 v)
        {
            return v.x.ToString("R", CultureInfo.InvariantCulture) + ","
                + v.y.ToString("R", CultureInfo.InvariantCulture) + ","
                + v.z.ToString("R", CultureInfo.InvariantCulture);
        }

        public static Vector3 MyVector3(this string s)
        {
            string[] parts = s.Split(',');
            // Two parts give z 0, so "3, 4" reads as (3, 4, 0); fewer than two parts throw.
            return new Vector3(
                float.Parse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
                float.Parse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture),
                parts.Length > 2 ? float.Parse(parts[2].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture) : 0f);
        }
    }
}
