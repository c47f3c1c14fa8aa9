namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Names an input package is checked by.
    /// </summary>
    public static class PackagePortable
    {
        /// <summary>
        /// The project, the study (survey) and the job (locality) names of the project.
        /// </summary>
        public static void GetProjectNames(ProjectDetailsPortable Pdp, out string strProject, out string strSurvey, out string strLocality)
        {
            strProject = Pdp.ProjectName ?? "";
            strSurvey = Pdp.strStudyName ?? "";
            strLocality = Pdp.JobName ?? "";
        }
    }
}
