namespace BelleRex.Geometry.Draw
{
    /// <summary>
    /// An action performed on each object, e.g. a hit test on the drawables of a viewer.
    /// </summary>
    public interface IAction<T>
    {
        IActionResult<T> Execute(T obj);
    }

    /// <summary>
    /// The result of an <see cref="IAction{T}"/> on one object.
    /// </summary>
    public interface IActionResult<T>
    {
        T Object { get; }
    }
}
