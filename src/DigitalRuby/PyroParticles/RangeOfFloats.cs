/*
 * Stores a serializable lower and upper float bound as two public fields.
 */
namespace DigitalRuby.PyroParticles
{
    [System.Serializable]
    public struct RangeOfFloats
    {
        public float Minimum;
        public float Maximum;
    }
}
