using System;
using System.Xml.Schema;

namespace exp2dae
{
    namespace Collada
    {
        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema", IncludeInSchema = false)]
        public enum ItemChoiceType
        {
            @float,

            float2,

            float3,

            float4,

            sampler2D,

            surface,
        }

        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema", IncludeInSchema = false)]
        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        public enum ItemsChoiceType
        {
            aspect_ratio,

            xmag,

            ymag,
        }

        [Serializable()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema", IncludeInSchema = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        public enum ItemsChoiceType1
        {
            aspect_ratio,

            xfov,

            yfov,
        }

        [Serializable()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema", IncludeInSchema = false)]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        public enum ItemsChoiceType2
        {
            lookat,

            matrix,

            rotate,

            scale,

            skew,

            translate,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum MorphMethodType
        {
            NORMALIZED,

            RELATIVE,
        }

        [Serializable()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        public enum NodeType
        {
            JOINT,

            NODE,
        }

        [Serializable()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        public enum UpAxisType
        {
            X_UP,

            Y_UP,

            Z_UP,
        }

        [Serializable()]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        public enum VersionType
        {
            [System.Xml.Serialization.XmlEnumAttribute("1.4.0")]
            Item140,

            [System.Xml.Serialization.XmlEnumAttribute("1.4.1")]
            Item141,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_modifier_enum_common
        {
            CONST,

            UNIFORM,

            VARYING,

            STATIC,

            VOLATILE,

            EXTERN,

            SHARED,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_opaque_enum
        {
            A_ONE,

            RGB_ZERO,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_sampler_filter_common
        {
            NONE,

            NEAREST,

            LINEAR,

            NEAREST_MIPMAP_NEAREST,

            LINEAR_MIPMAP_NEAREST,

            NEAREST_MIPMAP_LINEAR,

            LINEAR_MIPMAP_LINEAR,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_sampler_wrap_common
        {
            NONE,

            WRAP,

            MIRROR,

            CLAMP,

            BORDER,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_surface_face_enum
        {
            POSITIVE_X,

            NEGATIVE_X,

            POSITIVE_Y,

            NEGATIVE_Y,

            POSITIVE_Z,

            NEGATIVE_Z,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_surface_format_hint_channels_enum
        {
            RGB,

            RGBA,

            L,

            LA,

            D,

            XYZ,

            XYZW,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_surface_format_hint_option_enum
        {
            SRGB_GAMMA,

            NORMALIZED3,

            NORMALIZED4,

            COMPRESSABLE,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_surface_format_hint_precision_enum
        {
            LOW,

            MID,

            HIGH,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_surface_format_hint_range_enum
        {
            SNORM,

            UNORM,

            SINT,

            UINT,

            FLOAT,
        }

        [Serializable()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
        [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.collada.org/2005/11/COLLADASchema")]
        public enum fx_surface_type_enum
        {
            UNTYPED,

            [System.Xml.Serialization.XmlEnumAttribute("1D")]
            Item1D,

            [System.Xml.Serialization.XmlEnumAttribute("2D")]
            Item2D,

            [System.Xml.Serialization.XmlEnumAttribute("3D")]
            Item3D,

            RECT,

            CUBE,

            DEPTH,
        }
    }
}
