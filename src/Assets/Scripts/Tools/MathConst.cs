/*
 * Holds PI as a float constant, so float math needs no cast from double.
 */
namespace dradevan.Tools
{
    public class MathConst
    {
        public const float PI = 3.14159265f;
    }
}
