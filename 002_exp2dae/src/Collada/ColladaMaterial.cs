/*
 * Builds a COLLADA lambert effect for the current MaterialCombo, with an image too when there is a
 * texture, plus a material that points at the effect, and registers all of them in the
 * ColladaCollector instance under one text key. GenerateCollada2 first looks the key up among the
 * collector's materials. On a hit it reuses that material and adds nothing, so each combination is
 * written once and shared. MaterialCombo must be set before GenerateCollada2 runs or the key is
 * read, and Copy hands the result to another user without building it again.
 */
using System.Globalization;
using exp2dae.Exp;
using exp2dae.Exp.Attributes;

namespace exp2dae.Collada
{
    /// <summary>
    /// Turns the current colour/texture combination into a COLLADA effect, image and material, made
    /// once per combination and shared by every geometry that uses it.
    /// </summary>
    public class ColladaMaterial
    {
        public ExpItem ExpItem { get; set; }
        public ExpAttributeMaterial MaterialCombo { get; set; }
        public material Material { get; private set; }

        /// <summary>
        /// The same colour, alpha, texture file and mix flag give the same key.
        /// </summary>
        public string SearchStringEffectAndMaterial
        {
            get
            {
                // Formatted with the invariant culture so decimals always use '.'. For example,
                // R=1, G=0.5, B=0, A=1, FileName "wood.jpg" and MixWithTexture true give
                // "1,0.5,0,1,wood.jpg,True;". MixWithTexture only changes the key here and does
                // not change the effect built below.
                return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5};",
                    MaterialCombo.R, MaterialCombo.G, MaterialCombo.B, MaterialCombo.A, MaterialCombo.FileName, MaterialCombo.MixWithTexture);
            }
        }

        public void GenerateCollada2()
        {
            ColladaCollector collector = ColladaCollector.Instance;
            string key = SearchStringEffectAndMaterial;
            material existing;
            // Only the materials table is checked. The image and effect are added under the same
            // key further down, and only after this lookup misses.
            if (collector.Materials.TryGetValue(key, out existing))
            {
                Material = existing;
                return;
            }

            var fx = new effect();
            fx.id = collector.ID;
            var technique = new effectFx_profile_abstractProfile_COMMONTechnique();
            technique.sid = "common";
            technique.lambert = new effectFx_profile_abstractProfile_COMMONTechniqueLambert();
            technique.lambert.diffuse = new common_color_or_texture_type();
            fx.profile_COMMON = new effectFx_profile_abstractProfile_COMMON();
            fx.profile_COMMON.technique = technique;

            // A non-empty file name makes the diffuse a texture, and then the colour values are
            // not written. Otherwise the diffuse is the plain RGBA colour.
            if (MaterialCombo.FileName != "")
            {
                // The file was copied next to the .dae, so the image names it without a folder.
                var img = new image();
                img.id = collector.ID;
                img.init_from = MaterialCombo.FileName;
                collector.Images.Add(key, img);

                // References chain by name: the image id becomes the surface init_from, the
                // surface sid becomes the sampler source, and the sampler sid becomes the texture
                // attribute. Renaming one sid breaks the next link.
                var surface = new common_newparam_type();
                surface.sid = img.id + "-surface";
                var fxSurface = new fx_surface_common();
                fxSurface.type = fx_surface_type_enum.Item2D;
                fxSurface.init_from = img.id;
                surface.Item = fxSurface;

                var sampler = new common_newparam_type();
                sampler.sid = img.id + "-sampler";
                var fxSampler = new fx_sampler2D_common();
                fxSampler.source = surface.sid;
                sampler.Item = fxSampler;

                fx.profile_COMMON.newparam = new[] { surface, sampler };

                var texture = new common_color_or_texture_typeTexture();
                texture.texture = sampler.sid;
                // A geometry's bind_vertex_input must use this same semantic name to feed its
                // texture coordinates to the effect.
                texture.texcoord = "TEXCOORDSET0";
                technique.lambert.diffuse.Item = texture;
            }
            else
            {
                var color = new common_color_or_texture_typeColor();
                color.Values = new[] { MaterialCombo.R, MaterialCombo.G, MaterialCombo.B, MaterialCombo.A };
                technique.lambert.diffuse.Item = color;
            }
            collector.Effects.Add(key, fx);

            Material = new material();
            Material.id = collector.ID;
            Material.name = "material" + Material.id;
            Material.instance_effect = new instance_effect();
            // The material reaches the effect just registered through a fragment URI, '#' followed
            // by the effect id.
            Material.instance_effect.url = "#" + fx.id;
            collector.Materials.Add(key, Material);
        }

        public ColladaMaterial Copy()
        {
            // Fields are assigned as they stand, so the copy shares the material element and needs
            // no second GenerateCollada2.
            var copy = new ColladaMaterial();
            copy.ExpItem = ExpItem;
            copy.MaterialCombo = MaterialCombo;
            copy.Material = Material;
            return copy;
        }
    }
}
