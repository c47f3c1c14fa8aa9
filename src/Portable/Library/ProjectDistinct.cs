/*
 * Holds a project's details object, an open file stream and a list of package part info, and makes
 * copies of that state. Both clone methods copy the object shallowly, give the copy its own
 * details from the matching details clone method, and leave the copy without a stream.
 */
namespace VeldaTro.Britenix.Portable.Library
{
    using System.Collections.Generic;
    using System.IO;

    public class ProjectDistinct
    {
        public FileStream FileStreamQDF = null;

        public List<PackagePartInfo> ppiList = null;

        public ProjectDetailsPortable Pdp = null;
        
        public ProjectDistinct()
        {
            this.Pdp = new ProjectDetailsPortable();
            ppiList = new List<PackagePartInfo>();            
        }

        public ProjectDistinct(string strUserNameStart)
        {
            this.Pdp = new ProjectDetailsPortable(strUserNameStart);
        }

        public ProjectDistinct CloneGlobal()
        {
            // MemberwiseClone copies ppiList by reference, so the clone and the original share one
            // list.
            var other = (ProjectDistinct)this.MemberwiseClone();
            other.Pdp = Pdp.CloneGlobal();
            other.FileStreamQDF = null;
            return other;
        }

        public ProjectDistinct CloneForData(bool excludeHidden)
        {
            var other = (ProjectDistinct)this.MemberwiseClone();
            other.Pdp = Pdp.CloneForData(excludeHidden);
            other.FileStreamQDF = null;
            return other;
        }

        public void GlobalReplace(ProjectDistinct pdNewGlobal)
        {
            // Only the details are replaced; the stream and the part list stay as they are.
            Pdp.GlobalReplace(pdNewGlobal.Pdp);
        }

        public void ClearAll()
        {
            this.FileStreamQDF = null;
            this.Pdp.ClearAll();
        }

    }
}
