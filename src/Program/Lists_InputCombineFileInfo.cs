/*
 * Bundles the form, list item, options, data, record block and read status that go with one input
 * file being combined, with a wanted flag and a list type to gather them.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Program
{
    public class InputCombineFileInfoList : List<InputCombineFileInfo>
    {
        public InputCombineFileInfoList()
        {
        } // InputCombineFileInfoList()
    } // InputCombineFileInfoList

    public class InputCombineFileInfo
    {
        public Form FormDO;
        public ListViewItem lvi;
        public DataFileOptions dfo;
        public DataFileDataList dfdl;
        public DataFileData dfd;
        public DataRecordBlock drb;
        public ReadStatus rs;
        public bool wanted;
    } // InputCombineFileInfo

} // VeldaTro.Britenix.Program
