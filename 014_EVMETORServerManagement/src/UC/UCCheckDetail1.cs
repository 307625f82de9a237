/*
 * Stacks UCCheckItem controls in a scrolling flow panel; Clear empties it so callers can rebuild
 * the list.
 */
using System.Windows.Forms;

namespace EVMETOR.ServerManagement.UC
{
    public partial class UCCheckDetail1 : UserControl
    {
        public UCCheckDetail1()
        {
            InitializeComponent();
        }
        public void Add(UCCheckItem uc)
        {
            fp1.Controls.Add(uc);

        }

        public void Clear()
        {
            fp1.Controls.Clear();
        }

    }
}
