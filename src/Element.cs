public class Element
{
    /// <summary>
    /// Stage property 1 to 7 (see MathHelper.PropertiToString).
    /// </summary>
    public enum TYPE
    {
        EARTH = 1,
        FIRE = 2,
        LIFE = 3,
        STEEL = 4,
        WAYER = 5,
        HEAVENLY = 6,
        DEAD = 7,
    }
}
