/*
 * A vertex of a position and a normal; IVertexType reads the one static declaration that all these
 * vertices share.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public partial struct VertexPositionNormal
{
    public Vector3 Position;
    public Vector3 Normal;

    public static VertexDeclaration VertexDeclaration { get; private set; }

    VertexDeclaration IVertexType.VertexDeclaration => VertexDeclaration;
}
