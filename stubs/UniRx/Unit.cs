// Stand-in for UniRx's Unit: the value of streams that carry no data.
namespace UniRx
{
    /// <summary>
    /// The single "nothing" value; every Unit equals every other.
    /// </summary>
    public struct Unit
    {
        public static Unit Default
        {
            get { return default(Unit); }
        }

        public override string ToString()
        {
            return "()";
        }
    }
}
