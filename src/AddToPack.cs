/*
 * Asks whether to add one item to the user's pack and, on Add, sends the item id with the stored
 * username and password to the web service, then reports the outcome in a message box. The caller
 * sets ItemID and ItemName before showing the form: Load uses only the name and the click uses
 * only the id.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using talnenor.galnotra;

namespace talnenor
{
    /// <summary>
    /// Adds one packable item to the user's pack on the server.
    /// </summary>
    public class AddToPack : Form
    {
        public int ItemID;
        public string ItemName;

        private Label lblItem;
        private Button btnAdd;
        private Button btnCancel;

        public AddToPack()
        {
            InitializeComponent();
        }

        private void AddToPack_Load(object sender, EventArgs e)
        {
            lblItem.Text = "Add " + ItemName + " to your pack?";
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            int added;
            try
            {
                added = new GalnoTraServices().AddToPack(RSSettings.Current.Username, RSSettings.Current.Password, ItemID);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Add To Pack");
                return;
            }
            // The service answers 1 for an added item, and any other number is reported as a
            // failure. Either way the dialog then closes with OK; only an exception leaves it
            // open.
            if (added == 1)
                MessageBox.Show(this, ItemName + " was added to your pack", "Add To Pack");
            else
                MessageBox.Show(this, ItemName + " could not be added to your pack", "Add To Pack");
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblItem = new Label();
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblItem.Bounds = new Rectangle(12, 9, 270, 40);
            this.btnAdd.Bounds = new Rectangle(12, 55, 75, 23);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Bounds = new Rectangle(207, 55, 75, 23);
            this.btnCancel.Text = "Cancel";
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(294, 90);
            this.Controls.AddRange(new Control[] { this.lblItem, this.btnAdd, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Add To Pack";
            this.Load += new EventHandler(this.AddToPack_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
