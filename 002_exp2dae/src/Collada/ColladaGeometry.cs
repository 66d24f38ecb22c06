/*
 * Merges the meshes of one or more exp geometry records into shared point, normal and
 * texture-coordinate lists plus a list of triangle corners, then writes them out as a COLLADA
 * geometry and an instance_geometry that binds the material. Generate2 and GenerateSource each
 * append one record. They take the current list lengths as offsets, append the record's data, and
 * shift its corner indices by those offsets so that each corner points at its own record's
 * entries. After the appends, GenerateGeometry then GenerateInstance, or GenerateDAE2 alone, build
 * the COLLADA elements. ColladaMaterial must be set before any of these calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BelleRex.Geometry.Math;
using exp2dae.Exp;
using exp2dae.Exp.Attributes;

namespace exp2dae.Collada
{
    public class ColladaGeometry
    {
        /// <summary>
        /// Read by Generate2 to build the collector key and by the generate methods for the
        /// material name and id. Nothing here assigns it, so it must be set before those calls.
        /// </summary>
        public ColladaMaterial ColladaMaterial { get; set; }
        public ExpAttributeNormals ExpNormals { get; set; }
        public ExpAttributeTextureCoordinates ExpTextureCoordinates { get; set; }
        public ExpAttributeZRef ExpZRef { get; set; }
        /// <summary>
        /// Built by GenerateGeometry or GenerateDAE2. GenerateInstance reads its id, so it must run
        /// after one of them.
        /// </summary>
        public geometry Geometry { get; set; }
        public instance_geometry InstanceGeometry { get; set; }

        public List<Point3d> Points { get; set; }
        public List<Vector3d> Normals { get; set; }
        public List<Point2d> TextureCoordinates { get; set; }
        /// <summary>
        /// Decides whether a TEXCOORD input and the third index of each corner are written out.
        /// </summary>
        public bool HasTextureCoordinates { get; set; }
        /// <summary>
        /// Lets Generate2 register the instance with the collector only on its first call.
        /// </summary>
        public bool GeneratedOnce { get; set; }

        /// <summary>
        /// One entry per triangle corner, not per triangle: point index, normal index and
        /// texture-coordinate index, each already shifted into the shared lists. Three consecutive
        /// entries make one triangle.
        /// </summary>
        public List<Tuple<int, int, int>> TriangleIndices { get; set; }

        public ColladaGeometry()
        {
            Points = new List<Point3d>();
            Normals = new List<Vector3d>();
            TextureCoordinates = new List<Point2d>();
            TriangleIndices = new List<Tuple<int, int, int>>();
            HasTextureCoordinates = false;
            GeneratedOnce = false;
        }

        public void Generate2(ExpItem expItem, ExpAttributeGeometry expGeometry, ExpAttributeTextureCoordinates expTextureCoordinates, ExpAttributeNormals expNormals, ExpAttributeZRef expZRef)
        {
            var normals = expGeometry.Normals;

            // The record's own normals are used unless a separate normals attribute has exactly
            // one normal per point. In that case normals are looked up by point index instead of
            // by the corner's normal index.
            var generateNormals = expNormals != null && expNormals.Normals.Count == expGeometry.Points.Count;
            if (generateNormals)
            {
                normals = expNormals.Normals;
            }

            // Offsets are taken before anything is appended, so a record's local index i maps to
            // offset + i. For example, with 10 points already stored, local point 2 becomes 12.
            var vertexOffset = Points.Count;
            var normalOffset = Normals.Count;
            var texCoordsOffset = TextureCoordinates.Count;

            // A nonzero ZRef lifts each added point, so Z 1.5 with ZRef 2 is stored as 3.5. A zero
            // or missing ZRef appends the points unchanged.
            if (expZRef != null && expZRef.ZRef != 0)
            {
                var newPoints = new List<Point3d>(expGeometry.Points.Count);
                foreach (var p in expGeometry.Points)
                {
                    var nP = p;
                    nP.Z += expZRef.ZRef;
                    newPoints.Add(nP);
                }
                Points.AddRange(newPoints);
            }
            else
            {
                Points.AddRange(expGeometry.Points);
            }

            Normals.AddRange(normals);

            // Every call on one instance shares the texture part of its key, so this flag holds for
            // every stored corner.
            HasTextureCoordinates = expTextureCoordinates != null;
            if (HasTextureCoordinates)
            {
                TextureCoordinates.AddRange(expTextureCoordinates.Points);
            }

            // Falls back to coordinates stored on the geometry record itself when no separate
            // attribute was given.
            if (!HasTextureCoordinates && expGeometry.TextCoords != null && expGeometry.TextCoords.Count > 0)
            {
                HasTextureCoordinates = true;
                TextureCoordinates.AddRange(expGeometry.TextCoords);
            }

            //TriangleIndices
            for (var i = 0; i < expGeometry.TriangleIndices.Count; i++)
            {
                var p1 = vertexOffset + expGeometry.TriangleIndices[i].Item1;
                var p2 = normalOffset + expGeometry.TriangleIndices[i].Item2;

                // With per-point normals the normal index follows the point index, so a corner (2,
                // 5) at offset 0 gets normal 2 rather than 5.
                if (generateNormals)
                {
                    p2 = normalOffset + expGeometry.TriangleIndices[i].Item1;
                }
                
                // -1 marks a corner with no texture coordinate. GenerateGeometry writes the third
                // index only when HasTextureCoordinates is set.
                var p3 = -1;
                if (HasTextureCoordinates)
                {
                    p3 = texCoordsOffset + expGeometry.TriangleIndices[i].Item1;
                    // Cylinders and spheres point every corner at the first coordinate this call
                    // appended, rather than at one coordinate per point.
                    if(expGeometry is ExpAttributeCylinder || expGeometry is ExpAttributeSphere)
                    {
                        p3 = texCoordsOffset;
                    }

                }

                var triangleIndices = new Tuple<int, int, int>(p1, p2, p3);
                TriangleIndices.Add(triangleIndices);
            }

            // The instance registers itself with the collector only on its first call. The key
            // combines material, whether texture coordinates were present, and the item ID, and an
            // existing key is never overwritten.
            if (!GeneratedOnce)
            {
                if (!ColladaCollector.Instance.ColladaGeometries.ContainsKey(ColladaMaterial.SearchStringEffectAndMaterial + HasTextureCoordinates.ToString() + expItem.ExpID))
                {
                    ColladaCollector.Instance.ColladaGeometries.Add(ColladaMaterial.SearchStringEffectAndMaterial + HasTextureCoordinates.ToString() + expItem.ExpID, this);
                }
            }

            // Set after the registration check, so later calls skip registering.
            GeneratedOnce = true;
        }

        public void GenerateSource(ExpItem expItem, ExpAttributeGeometry expGeometry, ExpAttributeTextureCoordinates expTextureCoordinates, ExpAttributeNormals expNormals)
        {
            var normals = expGeometry.Normals;

            // Same normal choice as in Generate2: per-point normals replace the record's own only
            // when their count matches the points.
            var generateNormals = expNormals != null && expNormals.Normals.Count == expGeometry.Points.Count;
            if (generateNormals)
            {
                normals = expNormals.Normals;
            }

            // Offsets are taken before appending, as in Generate2. No ZRef shift is applied here.
            var vertexOffset = Points.Count;
            var normalOffset = Normals.Count;
            var texCoordsOffset = TextureCoordinates.Count;
            // All records of a placed block share one mesh, so a record without texture coordinates
            // gets one (0,0) coordinate for all its corners, as a cylinder does, and the others keep
            // theirs.
            var earlierHaveTexCoords = HasTextureCoordinates;

            Points.AddRange(expGeometry.Points);

            Normals.AddRange(normals);

            HasTextureCoordinates = expTextureCoordinates != null;
            if (HasTextureCoordinates)
            {
                TextureCoordinates.AddRange(expTextureCoordinates.Points);
            }

            if (!HasTextureCoordinates && expGeometry.TextCoords != null && expGeometry.TextCoords.Count > 0)
            {
                HasTextureCoordinates = true;
                TextureCoordinates.AddRange(expGeometry.TextCoords);
            }
            // The placeholder sits at texCoordsOffset, which is the default third index below, so
            // every corner of this record references it.
            if (!HasTextureCoordinates)
            {
                TextureCoordinates.Add(new Point2d());
            }

            //TriangleIndices
            for (var i = 0; i < expGeometry.TriangleIndices.Count; i++)
            {
                var p1 = vertexOffset + expGeometry.TriangleIndices[i].Item1;
                var p2 = normalOffset + expGeometry.TriangleIndices[i].Item2;

                if (generateNormals)
                {
                    p2 = normalOffset + expGeometry.TriangleIndices[i].Item1;
                }

                // Defaults to the placeholder's index and is replaced only when the record brought
                // its own coordinates.
                var p3 = texCoordsOffset;
                if (HasTextureCoordinates)
                {
                    p3 = texCoordsOffset + expGeometry.TriangleIndices[i].Item1;
                    if (expGeometry is ExpAttributeCylinder || expGeometry is ExpAttributeSphere)
                    {
                        p3 = texCoordsOffset;
                    }
                }

                var triangleIndices = new Tuple<int, int, int>(p1, p2, p3);
                TriangleIndices.Add(triangleIndices);
            }
            // Once any record had coordinates the flag stays set, so the TEXCOORD input is written
            // and records without coordinates resolve to their placeholders.
            HasTextureCoordinates |= earlierHaveTexCoords;
        }

        

        public void GenerateGeometry()
        {
            // Builds the material first so its name and id are ready for the triangles element and
            // for GenerateInstance.
            ColladaMaterial.GenerateCollada2();

            Geometry = new geometry();
            Geometry.id = ColladaCollector.Instance.ID;
            var mesh = new mesh();
            Geometry.Item = mesh;

            var sources = new List<source>();
            var inputs = new List<InputLocalOffset>();

            //RegolarPoints
            var pointsSource = ColladaCollector.CreateSourceFromPoints(Points);
            sources.Add(pointsSource);

            var normalsSource = ColladaCollector.CreateSourceFromVectors(Normals);
            sources.Add(normalsSource);

            var vertices = new vertices();
            vertices.id = ColladaCollector.Instance.ID;
            mesh.vertices = vertices;

            // The vertices element wraps the points source under POSITION, and the triangles
            // reference vertices rather than the points source directly.
            var i = new InputLocal();
            i.semantic = "POSITION";
            i.source = "#" + pointsSource.id;
            vertices.input = new[] { i };

            // Input offsets 0, 1 and 2 give the position of each index within a corner in the p
            // string, matching Item1, Item2 and Item3.
            var i7 = new InputLocalOffset();
            i7.offset = 0;
            i7.semantic = "VERTEX";
            i7.source = "#" + vertices.id;
            inputs.Add(i7);

            var i11 = new InputLocalOffset();
            i11.offset = 1;
            i11.semantic = "NORMAL";
            i11.source = "#" + normalsSource.id;
            inputs.Add(i11);

            if (HasTextureCoordinates)
            {
                var pointsSourceTC = ColladaCollector.CreateSourceFromPoints(TextureCoordinates);
                sources.Add(pointsSourceTC);

                var i10 = new InputLocalOffset();
                i10.offset = 2;
                i10.semantic = "TEXCOORD";
                i10.source = "#" + pointsSourceTC.id;
                inputs.Add(i10);
            }

            var triangles = new triangles();
            triangles.material = ColladaMaterial.Material.name;
            // Each entry is one corner, so 6 entries give a count of 2. Integer division drops any
            // remainder.
            triangles.count = (ulong)TriangleIndices.Count / 3;
            triangles.input = inputs.ToArray();

            //StringBuilder
            var sb = new StringBuilder();
            // Writes each corner as "v n" or "v n t", separated by spaces. With coordinates,
            // corners (0,0,0) and (1,1,0) give "0 0 0 1 1 0".
            for (var vCount = 0; vCount < TriangleIndices.Count; vCount++)
            {
                if (vCount != 0)
                {
                    sb.Append(' ');
                }
                sb.Append(TriangleIndices[vCount].Item1);
                sb.Append(' ');
                sb.Append(TriangleIndices[vCount].Item2);
                if (HasTextureCoordinates)
                {
                    sb.Append(' ');
                    sb.Append(TriangleIndices[vCount].Item3);
                }
            }
            triangles.p = sb.ToString();

            mesh.source = sources.ToArray();
            // Unlike GenerateDAE2, this method adds nothing to the collector's lists.
            mesh.Items = new object[] { triangles };

        }

        /// <summary>
        /// The url points at Geometry's id, so GenerateGeometry or GenerateDAE2 must have run
        /// first.
        /// </summary>
        public void GenerateInstance()
        {
            InstanceGeometry = new instance_geometry();
            InstanceGeometry.url = "#" + Geometry.id;

            var ibm = new bind_material();
            InstanceGeometry.bind_material = ibm;
            var im = new instance_material();
            ibm.technique_common = new[] {im};
            // The symbol equals the triangles' material name, which is how COLLADA matches this
            // binding to the triangles. The target points at the material element.
            im.symbol = ColladaMaterial.Material.name;
            im.target = "#" + ColladaMaterial.Material.id;

            // Binds the texture-set semantic to TEXCOORD input set 0, the only texture input the
            // mesh can have.
            var ibvi = new instance_materialBind_vertex_input();
            im.bind_vertex_input = new[] {ibvi};
            ibvi.semantic = "TEXCOORDSET0";
            ibvi.input_semantic = "TEXCOORD";
            ibvi.input_set = 0;
        }


        /// <summary>
        /// Builds the mesh and the instance in one pass, as GenerateGeometry followed by
        /// GenerateInstance do, and then adds both to the collector. It does not call
        /// GenerateCollada2, so the material must already have its name and id.
        /// </summary>
        public void GenerateDAE2()
        {
            Geometry = new geometry();
            Geometry.id = ColladaCollector.Instance.ID;
            var mesh = new mesh();
            Geometry.Item = mesh;

            var sources = new List<source>();
            var inputs = new List<InputLocalOffset>();

            //RegolarPoints
            var pointsSource = ColladaCollector.CreateSourceFromPoints(Points);
            sources.Add(pointsSource);

            var normalsSource = ColladaCollector.CreateSourceFromVectors(Normals);
            sources.Add(normalsSource);

            var vertices = new vertices();
            vertices.id = ColladaCollector.Instance.ID;
            mesh.vertices = vertices;

            var i = new InputLocal();
            i.semantic = "POSITION";
            i.source = "#" + pointsSource.id;
            vertices.input = new[] { i };

            var i7 = new InputLocalOffset();
            i7.offset = 0;
            i7.semantic = "VERTEX";
            i7.source = "#" + vertices.id;
            inputs.Add(i7);

            var i11 = new InputLocalOffset();
            i11.offset = 1;
            i11.semantic = "NORMAL";
            i11.source = "#" + normalsSource.id;
            inputs.Add(i11);

            if (HasTextureCoordinates)
            {
                var pointsSourceTC = ColladaCollector.CreateSourceFromPoints(TextureCoordinates);
                sources.Add(pointsSourceTC);

                var i10 = new InputLocalOffset();
                i10.offset = 2;
                i10.semantic = "TEXCOORD";
                i10.source = "#" + pointsSourceTC.id;
                inputs.Add(i10);
            }

            var triangles = new triangles();
            triangles.material = ColladaMaterial.Material.name;
            triangles.count = (ulong) TriangleIndices.Count/3;
            triangles.input = inputs.ToArray();

            //StringBuilder
            var sb = new StringBuilder();
            for (var vCount = 0; vCount < TriangleIndices.Count; vCount++)
            {
                if (vCount != 0)
                {
                    sb.Append(' ');
                }
                sb.Append(TriangleIndices[vCount].Item1);
                sb.Append(' ');
                sb.Append(TriangleIndices[vCount].Item2);
                if (HasTextureCoordinates)
                {
                    sb.Append(' ');
                    sb.Append(TriangleIndices[vCount].Item3);
                }
            }
            triangles.p = sb.ToString();

            mesh.source = sources.ToArray();
            mesh.Items = new object[] {triangles};

            //instance_geometry
            InstanceGeometry = new instance_geometry();
            InstanceGeometry.url = "#" + Geometry.id;

            var ibm = new bind_material();
            InstanceGeometry.bind_material = ibm;
            var im = new instance_material();
            ibm.technique_common = new[] { im };
            im.symbol = ColladaMaterial.Material.name;
            im.target = "#" + ColladaMaterial.Material.id;

            var ibvi = new instance_materialBind_vertex_input();
            im.bind_vertex_input = new[] { ibvi };
            ibvi.semantic = "TEXCOORDSET0";
            ibvi.input_semantic = "TEXCOORD";
            ibvi.input_set = 0;

            ColladaCollector.Instance.Geometries.Add(Geometry);
            ColladaCollector.Instance.InstanceGeometries.Add(InstanceGeometry);
        }
    }
}
