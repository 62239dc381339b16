/*
 * Direction of a move; Up is the default zero value.
 */
namespace PelriBex.Navitir.Controller.Types
{
    public enum MoveType
    {
        Up,
        Down
    }
}
