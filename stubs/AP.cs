// Stand-in for the complex struct of the outside numerical library (namespace AP) that the
// eigen routines were drafted from; that library is not served by any registry here.
namespace AP
{
    /// <summary>Complex value: x is the real part, y the imaginary part.</summary>
    public struct Complex
    {
        public double x, y;
    }
}
