/*
 * Lists the kinds of report that ReportDetails.rt can hold; Questionnaire is its only member.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    public enum ReportType
    {
        Questionnaire
    }
}
