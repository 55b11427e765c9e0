// Stand-in for Anti-Cheat Toolkit's CodeStage.AntiCheat.ObscuredTypes.ObscuredBool: a plain bool wrapper, no obscuring.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredBool : IEquatable<ObscuredBool>, IComparable<ObscuredBool>, IComparable
    {
        private bool value;

        private ObscuredBool(bool value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredBool(bool value) { return new ObscuredBool(value); }
        public static implicit operator bool(ObscuredBool value) { return value.value; }

        public bool Equals(ObscuredBool other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is ObscuredBool other && value == other.value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public int CompareTo(ObscuredBool other) { return value.CompareTo(other.value); }
        public int CompareTo(object obj) { return obj is ObscuredBool other ? value.CompareTo(other.value) : value.CompareTo(obj); }
        public override string ToString() { return value.ToString(); }
    }
}
