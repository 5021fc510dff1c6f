using System;

/// <summary>
/// An int that is never kept as itself in memory: it is stored XOR-ed with a random mask, and every
/// write picks a new mask. It is a class, so everyone holding the same IntEnc sees a change made
/// through Value.
/// </summary>
public class IntEnc
{
    private static readonly Random maskSource = new Random();

    private int mask;
    private int encoded;

    public IntEnc()
    {
        this.Value = 0;
    }

    public int Value
    {
        get { return this.encoded ^ this.mask; }
        set
        {
            this.mask = maskSource.Next(int.MinValue, int.MaxValue);
            this.encoded = value ^ this.mask;
        }
    }

    /// <summary>
    /// Gives the plain value, e.g. "12", never the stored form.
    /// </summary>
    public override string ToString()
    {
        return this.Value.ToString();
    }
}
