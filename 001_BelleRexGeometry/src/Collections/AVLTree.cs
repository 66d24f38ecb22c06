/*
 * Declares an empty tree class: its only member is a constructor that does nothing, so instances
 * hold no state.
 */
namespace BelleRex.Geometry.Collections
{
    public class AVLTree
    {
        public AVLTree ( )
        {
        }
    }
}
