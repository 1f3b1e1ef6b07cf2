/*
 * Geometry value types: an oriented bounding box that expands into its eight corner points, a
 * triangle built from three vertices, and a static class holding a very small epsilon constant.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PianoApp.Shared.Helpers
{
    public struct BoundingOrientedBox
    {
        Vector3 center;
        Vector3 halfExtents;
        Quaternion orientation;

        public BoundingOrientedBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            this.center = center;
            this.halfExtents = halfExtents;
            this.orientation = orientation;
        }

        /// <summary>
        /// Writes eight corners into corners starting at startIndex, so the array needs at least
        /// startIndex + 8 slots. Each box axis is rotated by orientation and scaled by its half
        /// extent. The first four corners lie on the +z face and the last four on the -z face, each
        /// face in the order -x+y, +x+y, +x-y, -x-y.
        /// </summary>
        public void GetCorners(Vector3[] corners, int startIndex)
        {
            var x = Vector3.Transform(Vector3.UnitX, orientation) * halfExtents.X;
            var y = Vector3.Transform(Vector3.UnitY, orientation) * halfExtents.Y;
            var z = Vector3.Transform(Vector3.UnitZ, orientation) * halfExtents.Z;

            corners[startIndex++] = center - x + y + z;
            corners[startIndex++] = center + x + y + z;
            corners[startIndex++] = center + x - y + z;
            corners[startIndex++] = center - x - y + z;
            corners[startIndex++] = center - x + y - z;
            corners[startIndex++] = center + x + y - z;
            corners[startIndex++] = center + x - y - z;
            corners[startIndex] = center - x - y - z;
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
