/// <summary>
/// Extra distances added beyond a range's left and right ends.
/// </summary>
public class Margin
{
    public float left, right; 
    public Margin(float left = 0, float right = 0)
    {
        this.left = left;
        this.right = right;
    }
}
