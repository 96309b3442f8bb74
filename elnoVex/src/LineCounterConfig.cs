/*
 * Holds a type name and the line colour stored as a uint.
 */
namespace elnoVex {
    public struct LineCounterConfig {
        public string typeName;
        public uint lineColor;
    }
}
