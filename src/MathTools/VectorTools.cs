using System;
using Microsoft.Xna.Framework;

namespace MathTools
{
    public static class VectorTools
    {
        /// <summary>
        /// The angle of the vector from the X axis, in radians.
        /// </summary>
        public static float GetAngleFromVector(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }
    }
}
