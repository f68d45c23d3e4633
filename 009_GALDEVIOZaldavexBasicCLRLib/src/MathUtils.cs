/*
 * Clamps unsigned, signed and floating-point values into a range, and computes the Euclidean
 * length of a 2D segment or of a delta vector.
 */
using System;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public static class MathUtils
    {
        /// <summary>
        /// Applies the lower bound first and the upper bound second, so when min exceeds max the
        /// result is max: Clip(5, 10, 3) gives Max 10, then Min 3.
        /// </summary>
        public static uint Clip(uint u_uiValue, uint u_uiMin, uint u_uiMax)
        {
            return Math.Min(Math.Max(u_uiValue, u_uiMin), u_uiMax);
        }
        public static int Clip(int u_inValue, int u_inMin, int u_inMax)
        {
            return Math.Min(Math.Max(u_inValue, u_inMin), u_inMax);
        }
        public static double Clip(double u_dbValue, double u_dbMin, double u_dbMax)
        {
            return Math.Min(Math.Max(u_dbValue, u_dbMin), u_dbMax);
        }

        /// <summary>
        /// Reduces the endpoints to deltas and delegates; (0,0) to (3,4) gives sqrt(9 + 16) = 5.
        /// </summary>
        public static double GetLength(double uStartX_db, double uStartY_db, double uEndX_db, double uEndY_db)
        {
            double dbDeltaX = uEndX_db - uStartX_db;
            double dbDeltaY = uEndY_db - uStartY_db;

            return GetLength(dbDeltaX, dbDeltaY);
        }
        public static double GetLength(double u_dbDeltaX, double u_dbDeltaY)
        {
            return Math.Sqrt(u_dbDeltaX * u_dbDeltaX + u_dbDeltaY * u_dbDeltaY);
        }
    }
}
