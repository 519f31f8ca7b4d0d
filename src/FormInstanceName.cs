using System;
using System.Windows.Forms;

namespace dummyReader
{
    /// <summary>
    /// Asks for the name of a new instance. OK closes it with the typed name in Tag.
    /// </summary>
    public partial class FormInstanceName : Form
    {
        public FormInstanceName()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.Tag = textBoxName.Text.Trim();
            this.DialogResult = DialogResult.OK;
        }
    }
}
