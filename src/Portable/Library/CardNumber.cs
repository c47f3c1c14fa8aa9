using System;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// One card number of card-based data and how it is read. Sorts by number.
    /// </summary>
    public class CardNumber : IComparable<CardNumber>
    {
        public short CardNumberValue { get; set; }

        public CardTypes CardType { get; set; }

        public CardNumber()
        {
        }

        public CardNumber(short cardNumberValue, CardTypes cardType)
        {
            CardNumberValue = cardNumberValue;
            CardType = cardType;
        }

        public int CompareTo(CardNumber other)
        {
            return CardNumberValue.CompareTo(other.CardNumberValue);
        }

        /// <summary>
        /// The form written after "C R " in the project file: the number, plus " O" for OmitSecond.
        /// </summary>
        public override string ToString()
        {
            if (CardType == CardTypes.OmitSecond)
            {
                return CardNumberValue.ToString() + " O";
            }
            return CardNumberValue.ToString();
        }
    }
}
