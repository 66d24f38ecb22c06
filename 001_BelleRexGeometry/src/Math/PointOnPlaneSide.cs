namespace BelleRex.Geometry.Math
{
	/// <summary>
	/// Side of a point to a plane: negative behind the normal, positive on the normal side.
	/// </summary>
	public enum PointOnPlaneSide
	{
		Below = -1,
		OnPlane = 0,
		Above = 1
	}
}
