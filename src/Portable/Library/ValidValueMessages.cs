using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The message Companion.CheckValidValue shows for each number it refuses. Numbers below 1000
    /// (far) need an open project; the others (from 3000) are licensed features.
    /// </summary>
    public static class ValidValueMessages
    {
        private static readonly Dictionary<int, string> Features = new Dictionary<int, string>
        {
            { AllTexts.AppNo, "Exporting to Reflect" },
            { BadValue.NoResponseDefinition, "Exporting the project definition" },
            { 3004, "Saving the project" },
            { 3006, "Changing entries" },
            { 3007, "Changing responses in a block" },
            { 3008, "Removing references" },
            { 3009, "Adding questions" },
            { 3010, "Reading question texts" },
            { 3014, "The questionnaire report" },
            { 3021, "Checking data" },
            { 3022, "Viewing data" },
            { MessageNums.msg3023_SaveButZeroRecords, "Saving data files" },
            { MessageNums.msg3024_CloseUpdatingNotAllowedIfClosed, "Updating data" },
            { 3029, "Adding filters" },
            { 3033, "Adding variables" },
            { 3034, "Randomizing questions" },
            { 3036, "Replacing texts" },
            { BadValue.NoTextsOutput, "Writing out texts" },
            { BadValue.NoTextsUpdate, "Updating response texts" },
            { 3039, "Updating all texts" },
            { 3044, "Weighting" },
            { 3046, "Exporting to Quantum" },
            { 3049, "Changing filters in a block" },
            { (int)HandleHelps.SubjectCodes.CL_Normal, "Running CL scripts" },
            { 3058, "Combining input files" },
            { 3062, "CATI samples" },
            { 3063, "CATI appointments" },
            { (int)HandleHelps.SubjectCodes.Sample_Sensitive, "Opening sensitive sample data" },
            { 3071, "Creating CATI quotas" },
            { EntryData.EN_ScriptingAvailable | EntryData.EN_EntryBuilderAvailable, "The script editor" },
            { 3073, "Viewing CATI quotas" },
            { 3078, "Refreshing CATI samples" },
        };

        private static readonly Dictionary<int, string> NeedsProject = new Dictionary<int, string>
        {
            { (int)far.LXMESSAGE_PleaseConnect, "No project is open or no software is installed.\r\nPlease connect a stream or succesfully open a project first." },
            { (int)far.LXMESSAGE_71, "CL Code Run is only valid when a project is open" },
            { (int)far.LXMESSAGE_72, "Convert data sheet is only valid when a project is open" },
        };

        /// <summary>
        /// True for the numbers that only need an open project, not a licence.
        /// </summary>
        public static bool IsProjectMessage(int number)
        {
            return NeedsProject.ContainsKey(number);
        }

        /// <summary>
        /// The text to show when number is refused.
        /// </summary>
        public static string MessageFor(int number)
        {
            string text;
            if (NeedsProject.TryGetValue(number, out text))
                return text;
            if (Features.TryGetValue(number, out text))
                return text + " is not included in the licences on this computer (" + number + ").";
            return "This feature is not included in the licences on this computer (" + number + ").";
        }
    }
}
