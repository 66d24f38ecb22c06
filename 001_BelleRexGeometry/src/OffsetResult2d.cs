/*
 * Pairs an original face, given at construction, with an offset face assigned afterwards.
 */
using BelleRex.Geometry.Surface;

namespace BelleRex.Geometry
{
	public class OffsetResult2d
	{
		public Face2d OriginalFace
		{
			get;
			set;
		}

		public Face2d OffsetFace
		{
			get;
			set;
		}

		public OffsetResult2d(Face2d originalFace)
		{
			OriginalFace = originalFace;
		}
	}
}
