using System;

/// <summary>
/// A ulong kept XOR-ed with a random mask that changes on every write, like IntEnc. It is a class,
/// so a change through Value reaches every holder of the same object.
/// </summary>
public class ULongEnc
{
    private static readonly Random maskSource = new Random();

    private ulong mask;
    private ulong encoded;

    public ULongEnc()
    {
        this.Value = 0;
    }

    public ulong Value
    {
        get { return this.encoded ^ this.mask; }
        set
        {
            this.mask = unchecked((ulong)maskSource.NextInt64(long.MinValue, long.MaxValue));
            this.encoded = value ^ this.mask;
        }
    }

    /// <summary>
    /// Gives the plain value, e.g. in "{UserProperty.BeastUnionCount}", never the stored form.
    /// </summary>
    public override string ToString()
    {
        return this.Value.ToString();
    }
}
