namespace CardGameFramework
{
    /// <summary>
    /// What is kept between runs, saved as JSON.
    /// </summary>
    [System.Serializable]
    public class CardGameData
    {
        public int HintCount;
    }
}
