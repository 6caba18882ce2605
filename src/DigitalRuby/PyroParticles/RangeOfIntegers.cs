/*
 * Stores a serializable lower and upper integer bound as two public fields.
 */
namespace DigitalRuby.PyroParticles
{
    [System.Serializable]
    public struct RangeOfIntegers
    {
        public int Minimum;
        public int Maximum;
    }
}
