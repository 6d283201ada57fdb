using System;
using System.Windows.Forms;

namespace dbprocessUI
{
    public class SqlScript : Form
    {
        public SqlScript()
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
