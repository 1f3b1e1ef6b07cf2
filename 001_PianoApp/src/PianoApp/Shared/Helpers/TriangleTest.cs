using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PianoApp.Shared.Helpers
{
    public struct BoundingOrientedBox
    {
        public BoundingOrientedBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
        }

        public void GetCorners(Vector3[] corners, int startIndex)
        {
        }
    }
    public struct Triangle
    {
        public Triangle(Vector3 v0, Vector3 v1, Vector3 v2)
        {
        }
    }
    public static class TriangleTest
    {
        private const float EPSILON = 1e-20f;
    }
}
