/*
 * Names two kinds of selected range, Appointment and Deadline, with the values 0 and 1.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    public enum SelectRangeType
    {
        Appointment,
        Deadline
    }
}
