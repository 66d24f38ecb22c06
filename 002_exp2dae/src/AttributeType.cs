/*
 * Names the kinds of attribute an EXP item can carry: colors, materials, normals, texture
 * coordinates and texture file names, and primitive shapes from polygons and triangle strips to
 * cylinders and spheres. Undefined is the zero value, so default(AttributeType) is Undefined.
 */
using BelleRex.Geometry;

namespace exp2dae
{
    namespace Exp
    {
        namespace Attributes
        {
            public enum AttributeType
            {
                Undefined,
                MaterialColor,
                TextureCoordinates,
                Polygon,
                ZRef,
                BoundingBox,
                TextureFileName,
                Cylinder,
                Sphere,
                Quads,
                QuadStrip,
                Triangles,
                TriangleStrip,
                TriangleFan,
                Normals,
                Material,
                ExpGeometry
            }
        }
    }
}
