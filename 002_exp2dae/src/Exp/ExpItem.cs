/*
 * Builds a tree of blocks from the lines of an input file. GetItem recognises a block's start line
 * and returns an item carrying its matching end marker, or null for any other line. Parse2 then
 * reads lines until that end marker, recursing into child blocks and turning the remaining lines
 * into attributes. The current height, material and texture live on the GlobalAttributes singleton
 * while parsing, which is how they reach child blocks, so lines must be parsed in file order. The
 * static helpers work on a flat item list, such as the one GatherAll returns.
 */
using System;
using System.Collections.Generic;
using exp2dae.Exp.Attributes;
namespace exp2dae.Exp {
	public class ExpItem {
		public string StartString { get; set; }
		public string EndString { get; set; }
		public string StartStringAttribute { get; set; }
		public List<string> Content { get; set; }
		public List<ExpItem> ExpContent { get; set; }
		public List<ExpAttribute> ExpAttributes { get; set; }
		/// <summary>
		/// Index in the main line list of this block's start line. Parse2 copies the block's text
		/// starting here.
		/// </summary>
		public int ContentIndex { get; set; }
		public bool IsSourceGeometry { get; set; }
		public string ExpID { get; set; }

		public ExpItem(string startString, string endString, int contentIndex) {
			StartString = startString;
			StartStringAttribute = "";
			EndString = endString;
			Content = new List<string>();
			ExpContent = new List<ExpItem>();
			ExpAttributes = new List<ExpAttribute>();
			ContentIndex = contentIndex;
			ExpID = GlobalAttributes.Instance.GetExpID(this);
			IsSourceGeometry = false;
		}
		public ExpItem(string startString, string startStringAttribute, string endString, int contentIndex) {
			StartString = startString;
			StartStringAttribute = startStringAttribute;
			EndString = endString;
			Content = new List<string>();
			ExpContent = new List<ExpItem>();
			ExpAttributes = new List<ExpAttribute>();
			ContentIndex = contentIndex;
			ExpID = GlobalAttributes.Instance.GetExpID(this);
			IsSourceGeometry = false;
		}
		/// <summary>
		/// On entry, contentIndex points at this block's start line. On return, it points where the
		/// loop stopped, normally the end line, which the caller's loop then steps past.
		/// </summary>
		public void Parse2(ref int contentIndex, List<string> mainContent) {
			contentIndex++;
			var innerBegins = 0;
			// innerBegins counts plain blocks folded into this one, so that their end lines do not
			// also end this block.
			while (contentIndex < mainContent.Count && !(mainContent[contentIndex].StartsWith(EndString) && innerBegins == 0)) {
				if (mainContent[contentIndex].StartsWith(EndString))
					innerBegins--;
				var item = GetItem(contentIndex, mainContent);
				// A plain block directly inside another plain block is not nested. Its start and
				// end lines are skipped, and its contents are read into the outer block.
				if (item != null && this.StartString == "#BEGIN" && item.StartString == "#BEGIN") {
					innerBegins++;
					contentIndex++;
					continue;
				}
				if (item != null) {
					ExpContent.Add(item);
					// Material and texture copies go onto the child before it parses, so they sit
					// ahead of the child's own attributes.
					if (GlobalAttributes.Instance.CurrentMaterial.IsDefined)
						item.ExpAttributes.Add(GlobalAttributes.Instance.CurrentMaterial.Copy());
					if (GlobalAttributes.Instance.CurrentTexture.IsDefined)
						item.ExpAttributes.Add(GlobalAttributes.Instance.CurrentTexture.Copy());
					// The height reference is taken before the child parses, so a height set inside
					// the child's own children does not replace it. It is added only when the child
					// declares no height itself, and is put first in the list.
					var inheritedZRef = GlobalAttributes.Instance.CurrentZRef;
					item.Parse2(ref contentIndex, mainContent);
					if (!item.HasAttributeDefined(AttributeType.ZRef) && inheritedZRef.IsDefined) {
						item.ExpAttributes.Insert(0, inheritedZRef.Copy());
					}
				}
				else {
					// A line that starts no block is read as an attribute. Geometry is kept only
					// if it also has enough points for its shape.
					var attr = ExpAttribute.GetAttribute(mainContent[contentIndex]);
					if (attr is ExpAttributeGeometry) {
						if (attr.IsDefined && (attr as ExpAttributeGeometry).IsValid) {
							ExpAttributes.Add(attr);
						}
					}
					else if (attr.IsDefined) {
						ExpAttributes.Add(attr);
					}
					// These set the current value even when the attribute is not defined. Parse2
					// never restores the old value on leaving a block, so the value carries on to
					// later siblings and later blocks.
					if (attr.AttributeType == AttributeType.ZRef) {
						GlobalAttributes.Instance.CurrentZRef = attr;
					}
					if (attr.AttributeType == AttributeType.MaterialColor) {
						GlobalAttributes.Instance.CurrentMaterial = attr;
					}
					if (attr.AttributeType == AttributeType.TextureFileName) {
						GlobalAttributes.Instance.CurrentTexture = attr;
					}
				}
				contentIndex++;
			}
			// The stored text runs from the start line through the end line, including every
			// child's lines.
			for (int i = this.ContentIndex; i <= contentIndex; i++) {
				Content.Add(mainContent[i]);
			}
		}
		/// <summary>
		/// Matches on type only; the IsDefined flag is not checked.
		/// </summary>
		public bool HasAttributeDefined(AttributeType attributeType) {
			foreach (var attr in ExpAttributes) {
				if (attr.AttributeType == attributeType)
					return true;
			}
			return false;
		}
		public ExpAttribute GetFirstAttributeOfType(AttributeType attributeType) {
			foreach (var attr in ExpAttributes) {
				if (attr.AttributeType == attributeType)
					return attr;
			}
			return null;
		}
		/// <summary>
		/// Depth first, parent before children: a block with children A and B yields itself, then A
		/// and A's descendants, then B.
		/// </summary>
		public List<ExpItem> GatherAll() {
			List<ExpItem> list = new List<ExpItem>();
			list.Add(this);
			foreach (var expItem in this.ExpContent) {
				list.AddRange(expItem.GatherAll());
			}
			return list;
		}
		/// <summary>
		/// Prefix match, so "#BEGIN_LEVEL" finds every level whatever its number.
		/// </summary>
		public static List<ExpItem> Find(string startstring, ref List<ExpItem> items) {
			List<ExpItem> list = new List<ExpItem>();
			foreach (var item in items) {
				if (item.StartString.StartsWith(startstring))
					list.Add(item);
			}
			return list;
		}

		public bool HasGeometries() {
			foreach (var attr in this.ExpAttributes) {
				if (attr.IsGeometry())
					return true;
			}
			return false;
		}

		/// <summary>
		/// Pairs a texture with a material only when they are next to each other in one item's
		/// list, in either order. After a match the second one is skipped, so [T, M, T] gives one
		/// pair.
		/// </summary>
		public static List<Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>> GetAllTexturesAndMaterial2(ref List<ExpItem> items) {
			var list = new List<Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>>();
			foreach (var item in items) {
				for (int i = 0; i < item.ExpAttributes.Count - 1; i++) {
					var a1 = item.ExpAttributes[i];
					var a2 = item.ExpAttributes[i + 1];
					if (a1 is ExpAttributeTextureFilename && a2 is ExpAttributeMaterialColor) {
						var pair = new Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>();
						list.Add(pair);
						pair.First = a1 as ExpAttributeTextureFilename;
						pair.Second = a2 as ExpAttributeMaterialColor;
						i++;
					}
					else if (a1 is ExpAttributeMaterialColor && a2 is ExpAttributeTextureFilename) {
						var pair = new Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>();
						list.Add(pair);
						pair.First = a2 as ExpAttributeTextureFilename;
						pair.Second = a1 as ExpAttributeMaterialColor;
						i++;
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Works like GetAllTexturesAndMaterial2 but also fills gaps. A lone texture gets a new
		/// material built from the last material seen, and a lone material gets a new texture built
		/// from the last texture seen, carried across items.
		/// </summary>
		public static List<Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>> GetAllTexturesAndMaterial(ref List<ExpItem> items) {
			var list = new List<Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>>();
			ExpAttributeTextureFilename previousText = null;
			ExpAttributeMaterialColor previousMaterial = null;
			foreach (var item in items) {
				// The bound stops at the next-to-last attribute, so the last one is only ever seen
				// as a2.
				for (int i = 0; i < item.ExpAttributes.Count - 1; i++) {
					var a1 = item.ExpAttributes[i];
					var a2 = item.ExpAttributes[i + 1];
					if (a1 is ExpAttributeTextureFilename && a2 is ExpAttributeMaterialColor) {
						var pair = new Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>();
						list.Add(pair);
						pair.First = a1 as ExpAttributeTextureFilename;
						pair.Second = a2 as ExpAttributeMaterialColor;
						previousText = a1 as ExpAttributeTextureFilename;
						previousMaterial = a2 as ExpAttributeMaterialColor;
						i++;
					}
					else if (a1 is ExpAttributeMaterialColor && a2 is ExpAttributeTextureFilename) {
						var pair = new Pair<ExpAttributeTextureFilename, ExpAttributeMaterialColor>();
						list.Add(pair);
						pair.First = a2 as ExpAttributeTextureFilename;
						pair.Second = a1 as ExpAttributeMaterialColor;
						previousText = a2 as ExpAttributeTextureFilename;
						previousMaterial = a1 as ExpAttributeMaterialColor;
						i++;
					}
					else if (a1 is ExpAttributeTextureFilename && previousMaterial != null) {
						// The new material goes in front of the texture and i steps back, so the
						// next pass matches the new pair. For [T, X] after a material M, the list
						// becomes [M', T, X] and yields (T, M').
						item.ExpAttributes.Insert(i, new ExpAttributeMaterialColor(previousMaterial));
						previousText = a1 as ExpAttributeTextureFilename;
						i--;
					}
					else if (a1 is ExpAttributeMaterialColor && previousText != null) {
						item.ExpAttributes.Insert(i, new ExpAttributeTextureFilename(previousText));
						previousMaterial = a1 as ExpAttributeMaterialColor;
						i--;
					}
					else if (a1 is ExpAttributeTextureFilename) {
						previousText = a1 as ExpAttributeTextureFilename;
					}
					else if (a1 is ExpAttributeMaterialColor) {
						previousMaterial = a1 as ExpAttributeMaterialColor;
					}
				}
			}
			return list;
		}

		/// <summary>
		/// Returns every texture of every item in order, duplicates included.
		/// </summary>
		public static List<ExpAttributeTextureFilename> GetAllTextures(ref List<ExpItem> items) {
			var list = new List<ExpAttributeTextureFilename>();
			foreach (var item in items) {
				foreach (var attr in item.ExpAttributes) {
					if (attr is ExpAttributeTextureFilename)
						list.Add(attr as ExpAttributeTextureFilename);
				}
			}
			return list;
		}

		public static ExpItem GetItem(int contentIndex, List<string> mainContent) {
			var line = mainContent[contentIndex];
			// A plain start line is matched only when no underscore follows, so the named forms
			// below are not caught here.
			if (line.StartsWith("#BEGIN") && !line.StartsWith("#BEGIN_"))
				return new ExpItem("#BEGIN", "#END", contentIndex);
			else if (line.StartsWith("#BEGIN_LEVEL")) {
				var lvl = "";
				var lvlname = "";
				// For a line such as #BEGIN_LEVEL=2,"Ground", the number is 2 and the name is
				// Ground. The number goes into both markers, so the end line must repeat it.
				var i1 = line.IndexOf('=');
				var i2 = line.IndexOf(',');
				if (i1 >= 0 && i2 >= 0) {
					lvl = line.Substring(i1 + 1, i2 - (i1 + 1));
					lvlname = line.Substring(line.IndexOf(',') + 1);
					var c = lvlname.IndexOf('"');
					var c2 = lvlname.LastIndexOf('"');
					if (c >= 0 && c2 >= 0) {
						lvlname = lvlname.Substring(c + 1, c2 - (c + 1));
					}
				}
				return new ExpItem("#BEGIN_LEVEL=" + lvl, lvlname, "#END_LEVEL=" + lvl, contentIndex);
			}
			else if (line.StartsWith("#BEGIN_FLOOR"))
				return new ExpItem("#BEGIN_FLOOR", "#END_FLOOR", contentIndex);

			else if (line.StartsWith("#BEGIN_3D"))
				return new ExpItem("#BEGIN_3D", "#END_3D", contentIndex);
			else if (line.StartsWith("#BEGIN_OPENING"))
				return new ExpItem("#BEGIN_OPENING", "#END_OPENING", contentIndex);
			else if (line.StartsWith("#BEGIN_PLATFORM"))
				return new ExpItem("#BEGIN_PLATFORM", "#END_PLATFORM", contentIndex);
			else if (line.StartsWith("#BEGIN_WALL"))
				return new ExpItem("#BEGIN_WALL", "#END_WALL", contentIndex);
			else if (line.StartsWith("#TREAD"))
				return new ExpItem("#TREAD", "#END_TREAD", contentIndex);
			else if (line.StartsWith("#STRING"))
				return new ExpItem("#STRING", "#END_STRING", contentIndex);
			else if (line.StartsWith("#RISER"))
				return new ExpItem("#RISER", "#END_RISER", contentIndex);
			else if (line.StartsWith("#LIST"))
				return new ExpItem("#LIST", "#END_LIST", contentIndex);
			else if (line.StartsWith("#POST"))
				return new ExpItem("#POST", "#END_POST", contentIndex);
			else if (line.StartsWith("#HANDRAIL"))
				return new ExpItem("#HANDRAIL", "#END_HANDRAIL", contentIndex);
			else if (line.StartsWith("#BOTTOMRAIL"))
				return new ExpItem("#BOTTOMRAIL", "#END_BOTTOMRAIL", contentIndex);
			else if (line.StartsWith("#BALUSTER"))
				return new ExpItem("#BALUSTER", "#END_BALUSTER", contentIndex);
			else if (line.StartsWith("#OBJECT3D"))
				return new ExpItem("#OBJECT3D", "#END_OBJECT3D", contentIndex);
			else if (line.StartsWith("#GEOMETRY")) {
				// The name is everything after the first equals sign and becomes the item's start
				// attribute.
				var s = "";
				var i1 = line.IndexOf('=');
				if (i1 >= 0) {
					s = line.Substring(i1 + 1);
				}
				var item = new ExpItem("#GEOMETRY", s, "#END_GEOMETRY", contentIndex);
				// Only the first block with a given name is registered in the collector and marked
				// as a source. Later blocks with the same name are returned unmarked.
				if (!ExpCollector.Instance.SourceGeometries.ContainsKey(s)) {
					ExpCollector.Instance.SourceGeometries.Add(s, item);
					item.IsSourceGeometry = true;
				}
				return item;
			}
			return null;
		}

		public override string ToString() {
			// Gives the type name and start marker with no separator, such as ExpItem#BEGIN_WALL.
			return this.GetType().Name + this.StartString;
		}

	}
}
