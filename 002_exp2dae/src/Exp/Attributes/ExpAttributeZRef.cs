/*
 * Holds one height value, read from the attribute text and scaled by the global scale.
 */
using BelleRex.Geometry.Math;
using System.IO;
namespace exp2dae.Exp.Attributes {
	public class ExpAttributeZRef : ExpAttribute {
		public double ZRef { get; set; }

		public ExpAttributeZRef(string attributeContent) : base(attributeContent, AttributeType.ZRef) {
		}
		public ExpAttributeZRef(ExpAttributeZRef source) : base(source) {
		}
		public override void ParseContent() {
			// These separators leave out the space. The first token is skipped and the second is
			// parsed as the height.
			using (var reader = new TokenReader(new StringReader(AttributeContent), "=,\t\r\n", _NumFormat)) {
				reader.Next();
				ZRef = double.Parse(reader.Next(), _NumFormat) * GlobalAttributes.Instance.Scale;
			}
		}
		public override ExpAttribute Copy() {
			return new ExpAttributeZRef(this);
		}
	}
}
