/*
 * Borderless, minimized form that, on load, stores its native window handle as an int in
 * SFAIAppContext.Current.
 */
using System;
using System.Windows.Forms;

namespace EVMETOR.AlroTro {
    public partial class FrmPlugin : Form {
        public FrmPlugin() {
            InitializeComponent();
        }
        private void FrmPlugin_Load(object sender, EventArgs e) {

            SFAIAppContext.Current._SFHandle = (int)this.Handle;
        }
    }
}
