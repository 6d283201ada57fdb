using System;
using System.Windows.Forms;

namespace dbprocessUI
{
    public class AttachDb : Form
    {
        public AttachDb(string mode, string server, string database, string usr, string pwd, string mdfFile)
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
