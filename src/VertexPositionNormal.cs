/*
 * A vertex layout made of a Vector3 position and a Vector3 normal. Through IVertexType it exposes
 * a shared VertexDeclaration for graphics buffers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public partial struct VertexPositionNormal : IVertexType
{
    public VertexPositionNormal(Vector3 position, Vector3 normal)
    {
        Position = position;
        Normal = normal;
    }

    static VertexPositionNormal()
    {
        // The normal starts at byte offset 12 because the position before it holds three 4-byte
        // floats.
        VertexDeclaration = new VertexDeclaration(
            new VertexElement(0, VertexElementFormat.Vector3, VertexElementUsage.Position, 0),
            new VertexElement(12, VertexElementFormat.Vector3, VertexElementUsage.Normal, 0));
    }
}
