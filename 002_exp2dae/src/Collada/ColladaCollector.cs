/*
 * Builds COLLADA documents from parsed Exp items through one lazily created shared instance.
 * CreateNewColladaDocument must run first: it starts a new COLLADA document and creates the
 * per-document collections that GenerateCollada2 and GenerateSourceGeometry fill. GenerateCollada2
 * walks each item's attributes in order, carrying a running material and height offset. Inline
 * geometry goes to ColladaGeometry objects, while referenced source geometry goes through
 * GenerateSourceGeometry, which queues each use with its placement matrix. The collected geometry,
 * placements and libraries then become the document's visual scene, libraries, scene link and
 * asset data, and the static helpers build accessor-backed source elements whose ids come from the
 * same counter.
 */
using System.Collections.Generic;
using System.Linq;
using BelleRex.Geometry.Math;
using exp2dae.Exp;
using exp2dae.Exp.Attributes;

namespace exp2dae.Collada
{
    public class ColladaCollector
    {
        /// <summary>
        /// Counter behind ID. CreateNewColladaDocument does not reset it, so ids keep counting
        /// across every document the instance builds.
        /// </summary>
        private int _ID = 0;
        /// <summary>
        /// Backing field for Instance; it stays null until Instance is first read.
        /// </summary>
        private static ColladaCollector _Instance = null;
        #region fields
        public List<geometry> Geometries { get; set; }
        public List<instance_geometry> InstanceGeometries { get; set; }
        public SortedDictionary<string, material> Materials { get; set; }
        public SortedDictionary<string, effect> Effects { get; set; }
        public SortedDictionary<string, image> Images { get; set; }

        public SortedDictionary<string, ColladaGeometry> ColladaGeometries { get; set; }
        /// <summary>
        /// Keyed by the material search string plus the source key, so a source geometry used again
        /// with the same material is converted once and shared by all of its placements.
        /// </summary>
        public SortedDictionary<string, ColladaGeometry> ColladaSourceGeometries { get; set; }
        /// <summary>
        /// Queued uses of source geometry, each pairing a shared ColladaGeometry with the placement
        /// matrix list for one use; GenerateCollada2 turns each pair into a scene node.
        /// </summary>
        public List<Pair<ColladaGeometry, List<double>>> ColladaToBeAdded { get; set; }
        #endregion

        /// <summary>
        /// Holds every document made by CreateNewColladaDocument, in creation order;
        /// CurrentColladaDocument is the latest one, and it is the one GenerateCollada2 fills.
        /// </summary>
        public List<COLLADA> ColladaDocuments { get; set; }
        public COLLADA CurrentColladaDocument { get; set; }

        /// <summary>
        /// Each read advances the counter and returns a fresh id, so two reads give for example
        /// "ID1" and then "ID2". Keep the value in a variable when one id must appear in two
        /// places.
        /// </summary>
        public string ID
        {
            get
            {
                return "ID" + (++_ID);
            }
        }

        #region singleton pattern
        /// <summary>
        /// Created on first access and then reused, so all callers share the same collections and
        /// id counter.
        /// </summary>
        public static ColladaCollector Instance
        {
            get
            {
                if (_Instance == null)
                    _Instance = new ColladaCollector();
                return _Instance;
            }
        }
        #endregion

        /// <summary>
        /// Only the document list is created here; the other collections stay null until
        /// CreateNewColladaDocument runs.
        /// </summary>
        protected ColladaCollector()
        {
            ColladaDocuments = new List<COLLADA>();
        }

        /// <summary>
        /// Replaces every per-document collection with an empty one so nothing from an earlier
        /// document carries over, then appends a new COLLADA document to the list and makes it
        /// current.
        /// </summary>
        public void CreateNewColladaDocument()
        {
            Geometries = new List<geometry>();
            InstanceGeometries = new List<instance_geometry>();
            Materials = new SortedDictionary<string, material>();
            Effects = new SortedDictionary<string, effect>();
            Images = new SortedDictionary<string, image>();
            ColladaGeometries = new SortedDictionary<string, ColladaGeometry>();
            ColladaSourceGeometries = new SortedDictionary<string, ColladaGeometry>();
            ColladaToBeAdded = new List<Pair<ColladaGeometry, List<double>>>();

            CurrentColladaDocument = new COLLADA();
            ColladaDocuments.Add(CurrentColladaDocument);
        }

        #region new methods
        /// <summary>
        /// Resolves a reference to source geometry by key, converts that source once per material,
        /// and queues one placement for this use.
        /// </summary>
        public void GenerateSourceGeometry(string key, ColladaMaterial currentColladaMaterial, List<double> matrix, ExpAttributeZRef currentZRef)
        {
            ExpItem expItem = null;

            // When the key is not a known source geometry, nothing is queued and the matrix is
            // left unchanged.
            if (ExpCollector.Instance.SourceGeometries.TryGetValue(key, out expItem))
            {
                currentColladaMaterial.ExpItem = expItem;


                ColladaGeometry colladaGeometry;
                if (!ColladaSourceGeometries.TryGetValue(currentColladaMaterial.SearchStringEffectAndMaterial + key, out colladaGeometry))
                {
                    colladaGeometry = new ColladaGeometry();
                    colladaGeometry.ColladaMaterial = currentColladaMaterial.Copy();
                    ColladaSourceGeometries.Add(currentColladaMaterial.SearchStringEffectAndMaterial + key, colladaGeometry);

                    for (int i = 0; i < expItem.ExpAttributes.Count; i++)
                    {
                        ExpAttribute attribute = expItem.ExpAttributes[i];

                        if (attribute is ExpAttributeGeometry)
                        {
                            ExpAttributeGeometry geo = attribute as ExpAttributeGeometry;

                            // Companion data is found by position. Texture coordinates must come
                            // directly before the geometry, and normals directly before those, or
                            // directly before the geometry when there are no texture coordinates.
                            // For example, [normals, texcoords, geometry] pairs all three, while
                            // [normals, geometry] pairs the normals only.
                            ExpAttributeTextureCoordinates texCoords = (i > 0) ? expItem.ExpAttributes[i - 1] as ExpAttributeTextureCoordinates : null;

                            ExpAttributeNormals normals = null;
                            if (texCoords != null)
                                normals = (i > 1) ? expItem.ExpAttributes[i - 2] as ExpAttributeNormals : null;
                            else
                                normals = (i > 0) ? expItem.ExpAttributes[i - 1] as ExpAttributeNormals : null;

                            // Conversion happens only when the geometry is first created for this
                            // material and key; later references reuse the converted result.
                            colladaGeometry.GenerateSource(expItem, geo, texCoords, normals);
                        }

                    }
                }

                // Raises the Z translation of the row-major 4x4 placement matrix (indices 3, 7 and
                // 11 hold X, Y and Z) by the height offset. The list is changed in place, so the
                // caller's Transformation list changes too. Without an earlier ZRef attribute the
                // offset is 0.
                if (currentZRef != null)
                    matrix[11] += currentZRef.ZRef;

                // A new pair is queued on every call, even when the geometry is reused, so one
                // converted geometry can be placed many times with different matrices.
                Pair<ColladaGeometry, List<double>> pair = new Pair<ColladaGeometry, List<double>>(colladaGeometry, matrix);
                ColladaToBeAdded.Add(pair);
            }
        }

        #endregion

        /// <summary>
        /// Fills the current document. CreateNewColladaDocument must have been called first, or the
        /// collections it reads are still null.
        /// </summary>
        public void GenerateCollada2(List<ExpItem> expItems)
        {
            // The material and the height offset persist across items: once set, they apply to
            // every following item until another attribute of that kind replaces them.
            ColladaMaterial currentColladaMaterial = new ColladaMaterial();
            ExpAttributeZRef currentZRef = null;

            foreach (ExpItem expItem in expItems)
            {
                // Items marked as source geometry are skipped here and are reached only through
                // references to them.
                if (!expItem.IsSourceGeometry)
                {
                    currentColladaMaterial.ExpItem = expItem;

                    for (int i = 0; i < expItem.ExpAttributes.Count; i++)
                    {
                        ExpAttribute attribute = expItem.ExpAttributes[i];

                        if (attribute is ExpAttributeMaterial)
                        {
                            currentColladaMaterial.MaterialCombo = attribute as ExpAttributeMaterial;
                            currentColladaMaterial.GenerateCollada2();
                        }
                        else if (attribute is ExpAttributeZRef)
                        {
                            currentZRef = attribute as ExpAttributeZRef;
                        }
                        else if (attribute is ExpAttributeExpGeometry)
                        {
                            // Passes the attribute's own Transformation list, which
                            // GenerateSourceGeometry may raise in place by the height offset.
                            GenerateSourceGeometry((attribute as ExpAttributeExpGeometry).ExpGeometryID, currentColladaMaterial, (attribute as ExpAttributeExpGeometry).Transformation, currentZRef);
                        }
                        else if (attribute is ExpAttributeGeometry)
                        {

                            ExpAttributeGeometry geo = attribute as ExpAttributeGeometry;

                            ExpAttributeTextureCoordinates texCoords = (i > 0) ? expItem.ExpAttributes[i - 1] as ExpAttributeTextureCoordinates : null;

                            ExpAttributeNormals normals = null;
                            if (texCoords != null)
                                normals = (i > 1) ? expItem.ExpAttributes[i - 2] as ExpAttributeNormals : null;
                            else
                                normals = (i > 0) ? expItem.ExpAttributes[i - 1] as ExpAttributeNormals : null;

                            // Texture coordinates count as present when an attribute comes before
                            // the geometry or when the geometry carries a non-empty list of its
                            // own.
                            bool hasTexCoords = texCoords != null || (geo.TextCoords != null && geo.TextCoords.Count > 0);

                            ColladaGeometry colladaGeometry = null;
                            // The key joins the material string, "True" or "False" for texture
                            // coordinates (given before the geometry or its own), and the item id.
                            // Geometry with and without texture coordinates is therefore kept apart.
                            if (!ColladaGeometries.TryGetValue(currentColladaMaterial.SearchStringEffectAndMaterial + hasTexCoords + expItem.ExpID, out colladaGeometry))
                            {
                                colladaGeometry = new ColladaGeometry();
                                // Takes Copy() of the running material rather than the shared
                                // instance, which keeps changing as later attributes are read.
                                colladaGeometry.ColladaMaterial = currentColladaMaterial.Copy();

                                colladaGeometry.Generate2(expItem, geo, texCoords, normals, currentZRef);
                            }
                            else
                                colladaGeometry.Generate2(expItem, geo, texCoords, normals, currentZRef);
                        }
                    }
                }
            }



            // Source geometries are finished here, after every item has been read, because
            // placements of one source can come from many items.
            foreach (ColladaGeometry colladaGeometry in ColladaSourceGeometries.Values)
            {
                // A geometry without triangle indices gets no geometry element and no instance.
                if (colladaGeometry.TriangleIndices.Count > 0)
                {
                    colladaGeometry.GenerateGeometry();

                    Geometries.Add(colladaGeometry.Geometry);

                    colladaGeometry.GenerateInstance();
                }

            }

            List<node> nodes = new List<node>();


            foreach (var v in ColladaToBeAdded)
            {
                // Uses the same test as the loop above, so a node is made only for geometry that
                // went through GenerateInstance.
                if (v.First.TriangleIndices.Count > 0)
                {
                    node n = new node();
                    matrix m = new matrix();
                    // The placement matrix becomes the node's matrix values in the order the list
                    // holds them.
                    m.Values = v.Second.ToArray();

                    n.Items = new List<object>() { m }.ToArray();
                    n.ItemsElementName = new List<ItemsChoiceType2>() { ItemsChoiceType2.matrix }.ToArray();
                    n.instance_geometry = new List<instance_geometry>() { v.First.InstanceGeometry }.ToArray();

                    nodes.Add(n);
                }
            }

            // Runs before the library arrays below are taken from the collections, so anything it
            // adds to them is included in the output.
            foreach (ColladaGeometry colladaGeometry in ColladaGeometries.Values)
            {
                colladaGeometry.GenerateDAE2();
            }

            library_images libImages = new library_images();
            libImages.image = Images.Values.ToArray<image>();


            library_effects libEffects = new library_effects();
            libEffects.effect = Effects.Values.ToArray<effect>();

            library_materials libMaterials = new library_materials();
            libMaterials.material = Materials.Values.ToArray<material>();

            library_geometries libGeo = new library_geometries();
            libGeo.geometry = Geometries.ToArray();

            List<visual_scene> visSceneList = new List<visual_scene>();
            visual_scene visScene = new visual_scene();
            // Reading ID uses up one number from the shared counter.
            visScene.id = ID.ToString();
            visSceneList.Add(visScene);

            

            node n2 = new node();
            // Collects every entry of InstanceGeometries under one node that has no matrix, and
            // this node is placed after all the per-placement nodes.
            n2.name = "StairCon";
            n2.instance_geometry = InstanceGeometries.ToArray();

            nodes.Add(n2);

            visScene.node = nodes.ToArray();

            library_visual_scenes libVisScenes = new library_visual_scenes();
            libVisScenes.visual_scene = visSceneList.ToArray();


            // The document's items are, in this order: visual scenes, images, materials, effects
            // and geometries.
            CurrentColladaDocument.Items = new List<object>() {
                libVisScenes, libImages, libMaterials, libEffects, libGeo,}.ToArray();
                
                

            CurrentColladaDocument.scene = new COLLADAScene();

            CurrentColladaDocument.scene.instance_visual_scene = new InstanceWithExtra();
            // Points the scene at the single visual scene by its id, for example "#ID7".
            CurrentColladaDocument.scene.instance_visual_scene.url = "#" + visScene.id;

            CurrentColladaDocument.asset = new asset();
            CurrentColladaDocument.asset.up_axis = UpAxisType.Z_UP;
            CurrentColladaDocument.asset.unit = new assetUnit();
            // Multiplies Scale by 1000, so a Scale of 0.001 gives 1 and a Scale of 1 gives 1000.
            CurrentColladaDocument.asset.unit.meter = GlobalAttributes.Instance.Scale * 1000;
            CurrentColladaDocument.asset.unit.name = "m";
            CurrentColladaDocument.asset.revision = "1.0";

            
        }

        #region CollectorMethods

        /// <summary>
        /// Copies each vector into a point and reuses the three-value path, so normals get the same
        /// X, Y and Z accessor as positions.
        /// </summary>
        static public source CreateSourceFromVectors(List<Vector3d> normals)
        {
            List<Point3d> points = new List<Point3d>();
            foreach (Vector3d v in normals)
                points.Add(new Point3d(v.X, v.Y, v.Z));
            return CreateSourceFromPoints(points);
        }

        /// <summary>
        /// Flattens the points into one float array with three values per point and describes it
        /// with an accessor of stride 3 that refers to the array by id.
        /// </summary>
        static public source CreateSourceFromPoints(List<Point3d> points)
        {
            source src = new source();

            // The source and its float array take two consecutive ids, for example "ID5" and
            // "ID6", and the accessor refers to the array as "#ID6".
            src.id =ColladaCollector.Instance.ID;

            List<double> values = new List<double>();

            foreach (Point3d point in points)
            {
                values.Add(point.X);
                values.Add(point.Y);
                values.Add(point.Z);
            }

            float_array float_array = new float_array();
            float_array.id = ColladaCollector.Instance.ID;
            float_array.Values = values.ToArray();
            // The array count is the number of scalars while the accessor count is the number of
            // points: two points give 6 and 2. An empty list gives 0 for both.
            float_array.count = (ulong)values.Count;

            src.Item = float_array;

            src.technique_common = new sourceTechnique_common();
            src.technique_common.accessor = new accessor();
            src.technique_common.accessor.count = (ulong)points.Count;
            src.technique_common.accessor.stride = 3;
            src.technique_common.accessor.source = "#" + float_array.id;

            param x = new param();
            x.name = "X";
            x.type = "float";

            param y = new param();
            y.name = "Y";
            y.type = "float";

            param z = new param();
            z.name = "Z";
            z.type = "float";

            src.technique_common.accessor.param = new List<param>() { x, y, z }.ToArray();

            return src;
        }

        /// <summary>
        /// Texture coordinate version: two values per point, stride 2, with parameters S and T, so
        /// three points give an array count of 6 and an accessor count of 3.
        /// </summary>
        static public source CreateSourceFromPoints(List<Point2d> points)
        {
            source src = new source();
            src.id = ColladaCollector.Instance.ID;

            List<double> values = new List<double>();

            foreach (Point2d point in points)
            {
                values.Add(point.X);
                values.Add(point.Y);
            }

            float_array float_array = new float_array();
            float_array.id = ColladaCollector.Instance.ID;
            float_array.Values = values.ToArray();
            float_array.count = (ulong)values.Count;

            src.Item = float_array;

            src.technique_common = new sourceTechnique_common();
            src.technique_common.accessor = new accessor();
            src.technique_common.accessor.count = (ulong)points.Count;
            src.technique_common.accessor.stride = 2;
            src.technique_common.accessor.source = "#" + float_array.id;

            param s = new param();
            s.name = "S";
            s.type = "float";

            param t = new param();
            t.name = "T";
            t.type = "float";

            src.technique_common.accessor.param = new List<param>() { s, t }.ToArray();

            return src;
        }
        #endregion
    }
}
