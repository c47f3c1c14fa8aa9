namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// What a weight target row stands for; its value is the image index in the list.
    /// </summary>
    public enum TargetCategory
    {
        AllTarget, Base, NotBase, SingleResponse, MultiResponse, RejectResponse, Quantity
    }
}
