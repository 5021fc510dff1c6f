using System;

/// <summary>
/// A long kept XOR-ed with a random mask that changes on every write, like IntEnc. It is a class,
/// so a change through Value reaches every holder of the same object.
/// </summary>
public class LongEnc
{
    private static readonly Random maskSource = new Random();

    private long mask;
    private long encoded;

    public LongEnc()
    {
        this.Value = 0;
    }

    public long Value
    {
        get { return this.encoded ^ this.mask; }
        set
        {
            this.mask = maskSource.NextInt64(long.MinValue, long.MaxValue);
            this.encoded = value ^ this.mask;
        }
    }

    /// <summary>
    /// Gives the plain value, never the stored form.
    /// </summary>
    public override string ToString()
    {
        return this.Value.ToString();
    }
}
