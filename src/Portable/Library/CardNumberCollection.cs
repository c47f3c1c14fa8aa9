using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The card numbers of a card-based project.
    /// </summary>
    public class CardNumberCollection : List<CardNumber>
    {
        /// <summary>
        /// True when the card number is already in the collection.
        /// </summary>
        public bool IsThisCardValid(short cardNumberValue)
        {
            return Exists(cn => cn.CardNumberValue == cardNumberValue);
        }
    }
}
