/*
 * Defines the COLLADA document as plain classes that XmlSerializer maps to XML. Public fields
 * become child elements in declaration order, which is also the order the schema expects, and
 * [XmlAttribute] fields become attributes. COLLADA is the root: its Items array holds the
 * libraries and its scene names the visual scene to show. Elements refer to each other by id
 * strings and '#id' URIs rather than by object references, so whoever fills them must keep every
 * id and reference matching. ListOfFloats supplies the numeric text of color, float_array and
 * matrix. Save drops empty libraries and writes the file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace exp2dae
{
    namespace Collada
    {
        // The COLLADA 1.4.1 elements this program writes, in the form of the xsd-generated classes
        // whose enums are in Primitives.cs. Types carry no namespace of their own: Save hands the
        // schema namespace to the serializer as the default.

        public class COLLADA
        {
            public asset asset;

            /// <summary>
            /// Each library's element name is chosen by its runtime type, and libraries are written
            /// in array order. An item of a type not listed here makes serialization fail.
            /// </summary>
            [XmlElement("library_effects", typeof(library_effects))]
            [XmlElement("library_geometries", typeof(library_geometries))]
            [XmlElement("library_images", typeof(library_images))]
            [XmlElement("library_materials", typeof(library_materials))]
            [XmlElement("library_visual_scenes", typeof(library_visual_scenes))]
            public object[] Items;

            public COLLADAScene scene;

            [XmlAttribute]
            public VersionType version = VersionType.Item141;

            /// <summary>
            /// Writes the document; libraries without elements are left out, as the schema wants
            /// at least one element in each.
            /// </summary>
            public void Save(string path)
            {
                // Items itself is replaced, so after Save the document object no longer holds the
                // dropped libraries.
                Items = Items.Where(HasContent).ToArray();
                var serializer = new XmlSerializer(typeof(COLLADA), "http://www.collada.org/2005/11/COLLADASchema");
                var namespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the schema namespace writes it as a plain xmlns
                // declaration and stops the serializer from adding its xsi and xsd declarations.
                namespaces.Add("", "http://www.collada.org/2005/11/COLLADASchema");
                // StreamWriter replaces any existing file at path and writes UTF-8.
                using (var writer = new StreamWriter(path))
                {
                    serializer.Serialize(writer, this, namespaces);
                }
            }

            private static bool HasContent(object library)
            {
                if (library is library_images)
                    return ((library_images)library).image.Length > 0;
                if (library is library_effects)
                    return ((library_effects)library).effect.Length > 0;
                if (library is library_materials)
                    return ((library_materials)library).material.Length > 0;
                if (library is library_geometries)
                    return ((library_geometries)library).geometry.Length > 0;
                // Visual scenes and any other item type are always kept.
                return true;
            }

        }

        /// <summary>
        /// An element whose text is a whitespace-separated list of numbers (float_array, matrix,
        /// color), written with invariant '.' decimals.
        /// </summary>
        public class ListOfFloats
        {
            [XmlIgnore]
            public double[] Values;

            [XmlText]
            public string Text
            {
                // The "R" round-trip format means parsing the text gives back the same doubles,
                // e.g. {1, 0.5, 2} becomes "1 0.5 2". Null Values give an empty text.
                get { return Values == null ? "" : string.Join(" ", Values.Select(v => v.ToString("R", CultureInfo.InvariantCulture))); }
                set
                {
                    // Used when reading. Any run of spaces, tabs or line breaks separates numbers,
                    // and a token that is not a number makes double.Parse throw.
                    Values = value.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                }
            }
        }

        public class COLLADAScene
        {
            public InstanceWithExtra instance_visual_scene;
        }

        public class InstanceWithExtra
        {
            [XmlAttribute(DataType = "anyURI")]
            public string url;
        }

        public class asset
        {
            /// <summary>
            /// Both stamps are taken in UTC when the asset object is constructed, not when the file
            /// is saved.
            /// </summary>
            public DateTime created = DateTime.UtcNow;
            public DateTime modified = DateTime.UtcNow;
            public string revision;
            public assetUnit unit;
            public UpAxisType up_axis;
        }

        public class assetUnit
        {
            [XmlAttribute]
            public double meter;

            [XmlAttribute(DataType = "NMTOKEN")]
            public string name;
        }

        public class library_images
        {
            [XmlElement("image")]
            public image[] image;
        }

        public class image
        {
            [XmlElement(DataType = "anyURI")]
            public string init_from;

            [XmlAttribute(DataType = "ID")]
            public string id;
        }

        public class library_effects
        {
            [XmlElement("effect")]
            public effect[] effect;
        }

        public class effect
        {
            public effectFx_profile_abstractProfile_COMMON profile_COMMON;

            [XmlAttribute(DataType = "ID")]
            public string id;
        }

        public class effectFx_profile_abstractProfile_COMMON
        {
            [XmlElement("newparam")]
            public common_newparam_type[] newparam;

            public effectFx_profile_abstractProfile_COMMONTechnique technique;
        }

        public class common_newparam_type
        {
            [XmlElement("sampler2D", typeof(fx_sampler2D_common))]
            [XmlElement("surface", typeof(fx_surface_common))]
            public object Item;

            [XmlAttribute(DataType = "NCName")]
            public string sid;
        }

        public class fx_surface_common
        {
            /// <summary>
            /// Holds the id of an image element, not a file name.
            /// </summary>
            [XmlElement(DataType = "IDREF")]
            public string init_from;

            [XmlAttribute]
            public fx_surface_type_enum type;
        }

        public class fx_sampler2D_common
        {
            /// <summary>
            /// The sid of the surface newparam that this sampler reads.
            /// </summary>
            [XmlElement(DataType = "NCName")]
            public string source;
        }

        public class effectFx_profile_abstractProfile_COMMONTechnique
        {
            public effectFx_profile_abstractProfile_COMMONTechniqueLambert lambert;

            [XmlAttribute(DataType = "NCName")]
            public string sid;
        }

        public class effectFx_profile_abstractProfile_COMMONTechniqueLambert
        {
            public common_color_or_texture_type diffuse;
        }

        public class common_color_or_texture_type
        {
            [XmlElement("color", typeof(common_color_or_texture_typeColor))]
            [XmlElement("texture", typeof(common_color_or_texture_typeTexture))]
            public object Item;
        }

        public class common_color_or_texture_typeColor : ListOfFloats
        {
        }

        public class common_color_or_texture_typeTexture
        {
            /// <summary>
            /// The sid of a sampler newparam, not an image id.
            /// </summary>
            [XmlAttribute(DataType = "NCName")]
            public string texture;

            [XmlAttribute(DataType = "NCName")]
            public string texcoord;
        }

        public class library_materials
        {
            [XmlElement("material")]
            public material[] material;
        }

        public class material
        {
            public instance_effect instance_effect;

            [XmlAttribute(DataType = "ID")]
            public string id;

            [XmlAttribute(DataType = "NCName")]
            public string name;
        }

        public class instance_effect
        {
            /// <summary>
            /// '#' followed by an effect id.
            /// </summary>
            [XmlAttribute(DataType = "anyURI")]
            public string url;
        }

        public class library_geometries
        {
            [XmlElement("geometry")]
            public geometry[] geometry;
        }

        public class geometry
        {
            [XmlElement("mesh", typeof(mesh))]
            public object Item;

            [XmlAttribute(DataType = "ID")]
            public string id;
        }

        public class mesh
        {
            [XmlElement("source")]
            public source[] source;

            public vertices vertices;

            [XmlElement("triangles", typeof(triangles))]
            public object[] Items;
        }

        public class source
        {
            [XmlElement("float_array", typeof(float_array))]
            public object Item;

            public sourceTechnique_common technique_common;

            [XmlAttribute(DataType = "ID")]
            public string id;
        }

        public class float_array : ListOfFloats
        {
            [XmlAttribute(DataType = "ID")]
            public string id;

            /// <summary>
            /// Number of values in the text. It is not derived from Values, so whoever fills Values
            /// must set it to the same length.
            /// </summary>
            [XmlAttribute]
            public ulong count;
        }

        public class sourceTechnique_common
        {
            public accessor accessor;
        }

        public class accessor
        {
            [XmlElement("param")]
            public param[] param;

            /// <summary>
            /// count is the number of elements and stride the number of values per element. For
            /// example, 4 points read as X, Y, Z need count 4 and stride 3 over a float_array of
            /// count 12.
            /// </summary>
            [XmlAttribute]
            public ulong count;

            /// <summary>
            /// '#' followed by the float_array id.
            /// </summary>
            [XmlAttribute(DataType = "anyURI")]
            public string source;

            [XmlAttribute]
            public ulong stride;
        }

        public class param
        {
            [XmlAttribute(DataType = "NCName")]
            public string name;

            [XmlAttribute(DataType = "NMTOKEN")]
            public string type;
        }

        public class vertices
        {
            [XmlElement("input")]
            public InputLocal[] input;

            [XmlAttribute(DataType = "ID")]
            public string id;
        }

        public class InputLocal
        {
            [XmlAttribute(DataType = "NMTOKEN")]
            public string semantic;

            [XmlAttribute]
            public string source;
        }

        public class InputLocalOffset
        {
            [XmlAttribute]
            public ulong offset;

            [XmlAttribute(DataType = "NMTOKEN")]
            public string semantic;

            [XmlAttribute]
            public string source;
        }

        public class triangles
        {
            [XmlElement("input")]
            public InputLocalOffset[] input;

            /// <summary>
            /// Index list as text. Each triangle has three vertices, and each vertex has one index
            /// per input offset. With offsets 0 to k-1, count triangles need 3 × count × k indices.
            /// </summary>
            public string p;

            [XmlAttribute]
            public ulong count;

            /// <summary>
            /// A symbol that an instance_material in the node's bind_material maps to an actual
            /// material.
            /// </summary>
            [XmlAttribute(DataType = "NCName")]
            public string material;
        }

        public class library_visual_scenes
        {
            [XmlElement("visual_scene")]
            public visual_scene[] visual_scene;
        }

        public class visual_scene
        {
            [XmlElement("node")]
            public node[] node;

            [XmlAttribute(DataType = "ID")]
            public string id;
        }

        public class node
        {
            /// <summary>
            /// Matrices come before the instance geometries in the output, following the field
            /// order.
            /// </summary>
            [XmlElement("matrix", typeof(matrix))]
            public object[] Items;

            [XmlIgnore]
            public ItemsChoiceType2[] ItemsElementName;

            [XmlElement("instance_geometry")]
            public instance_geometry[] instance_geometry;

            [XmlAttribute(DataType = "NCName")]
            public string name;
        }

        public class matrix : ListOfFloats
        {
        }

        public class instance_geometry
        {
            public bind_material bind_material;

            [XmlAttribute(DataType = "anyURI")]
            public string url;
        }

        public class bind_material
        {
            /// <summary>
            /// With no XmlElement, the array is written inside a technique_common wrapper element,
            /// one instance_material per item. Null items are left out rather than written as nil.
            /// </summary>
            [XmlArrayItem("instance_material", IsNullable = false)]
            public instance_material[] technique_common;
        }

        public class instance_material
        {
            [XmlElement("bind_vertex_input")]
            public instance_materialBind_vertex_input[] bind_vertex_input;

            /// <summary>
            /// symbol matches a triangles material name, and target is '#' followed by a material
            /// id.
            /// </summary>
            [XmlAttribute(DataType = "NCName")]
            public string symbol;

            [XmlAttribute(DataType = "anyURI")]
            public string target;
        }

        public class instance_materialBind_vertex_input
        {
            /// <summary>
            /// semantic names the texcoord used in the effect, and input_semantic with input_set
            /// picks the mesh input that feeds it.
            /// </summary>
            [XmlAttribute(DataType = "NCName")]
            public string semantic;

            [XmlAttribute(DataType = "NCName")]
            public string input_semantic;

            [XmlAttribute]
            public ulong input_set;
        }
    }
}
