namespace CardGameFramework
{
    public enum CardType
    {
        Club,
        Diamond,
        Heart,
        Spades
    }

    /// <summary>
    /// One playing card: a suit and a value from 1 (ace) to 13 (king).
    /// </summary>
    public class Card
    {
        private CardType m_suit;
        private int m_value;

        public Card(CardType suit, int value)
        {
            m_suit = suit;
            m_value = value;
        }

        public int GetCardIntValue()
        {
            return m_value;
        }

        public CardType GetCardSuit()
        {
            return m_suit;
        }

        public int GetCardSuitIntValue()
        {
            return (int)m_suit;
        }

        /// <summary>
        /// The value's short name and the suit's first letter, such as AS, 10H or KC.
        /// </summary>
        public override string ToString()
        {
            string value = m_value == 1 ? "A" : m_value == 11 ? "J" : m_value == 12 ? "Q" : m_value == 13 ? "K" : m_value.ToString();
            return value + m_suit.ToString()[0];
        }
    }
}
