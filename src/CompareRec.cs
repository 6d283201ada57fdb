using System;
using System.Windows.Forms;

namespace dbprocessUI
{
    public class CompareRec : Form
    {
        public CompareRec()
        {
            throw new NotImplementedException("issue 8");
        }
    }
}
