namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// How a card number of card-based data is read. A card is variable (regular) or fixed; card 1
    /// may carry the date; TurnInto and OmitSecond are written as "C R" lines of the project file.
    /// </summary>
    public enum CardTypes
    {
        Regular = 0,
        Variable = Regular,
        Fixed = 1,
        FixedList = Fixed,
        NormallyRead,
        ImpliedDate,
        TurnInto,
        OmitSecond
    }
}
