using System.Windows;

namespace VeldaTro.Britenix.Program
{
    /// <summary>
    /// The shared resources (images) that windows merge into their own Resources.
    /// </summary>
    public partial class BritenixResources : ResourceDictionary
    {
        public BritenixResources()
        {
            InitializeComponent();
        }
    }
}
