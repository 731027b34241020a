/*
 * Computes a scalar cross product of two XNA 2D vectors.
 */
using Microsoft.Xna.Framework;

namespace PaperCraft
{
	public static class MathUtilities
	{
		public static float Cross2D(Vector2 Vec1, Vector2 Vec2)
		{
			// Example: (1,0) and (0,1) give 0*0 - 1*1 = -1.
			return (Vec1.Y*Vec2.X - Vec1.X*Vec2.Y);
		}
	}
}
