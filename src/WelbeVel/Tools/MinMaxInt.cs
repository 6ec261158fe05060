namespace WelbeVel.Tools
{
    /// <summary>
    /// A serialized whole-number range, as set in the inspector.
    /// </summary>
    [System.Serializable]
    public class MinMaxInt
    {
        public int Min;
        public int Max;
    }
}
