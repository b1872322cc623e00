/*
 * Two dialogs are defined here. The first collects sender and receiver addresses plus comments and
 * submits them through the web service at the URL held in RSSettings.Current. The second parses
 * the XML string that the caller puts in ServerXml, lists its hardware and software elements, and
 * skips any whose locationid matches the root id of a file in the archive or hidden directory. In
 * that list, a click on an "Add To Pack" cell opens a login or add dialog. ServerXml must be set
 * before the second form loads, because loading fills the list at once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace talnenor
{
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Threading;
    using System.Xml;
    using System.Security;

    /// <summary>
    /// Dialog that sends a recommendation e-mail through the GalnoTra web service.
    /// </summary>
    public class RecommendGalnoTra : System.Windows.Forms.Form
    {
        public string itemname;
        public string itemid;
        public string downloadlink;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnSubmit;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtComments;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtReceiver;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public RecommendGalnoTra()
        {
            InitializeComponent();
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Only an exactly empty sender or receiver field is refused, so text made only of spaces
        /// is passed to the service unchanged.
        /// </summary>
        private void btnSubmit_Click(object sender, System.EventArgs e)
        {
            if (txtEmail.Text == "" || txtReceiver.Text == "")
            {
                MessageBox.Show(null, "Please write sender and receiver emails", "Recommend Galnotra", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                talnenor.galnotra.GalnoTraServices rs = new talnenor.galnotra.GalnoTraServices();
                // The endpoint is read from settings on each submit, so a changed ServiceUrl takes
                // effect the next time the button is pressed.
                rs.Url = RSSettings.Current.ServiceUrl;
                int _ret = 0;
                try
                {
                    // One retry follows a failure after a one-second pause. If the second call
                    // also fails, the failure is told and the dialog stays open.
                    _ret = rs.RecommendGalnoTra2008(txtEmail.Text, txtReceiver.Text, txtComments.Text, "internal", "PASSWORD_PLACEHOLDER");

                }
                catch
                {
                    // The pause runs on the UI thread, so the dialog cannot repaint or respond for
                    // that second.
                    System.Threading.Thread.Sleep(1000);
                    try
                    {
                        _ret = rs.RecommendGalnoTra2008(txtEmail.Text, txtReceiver.Text, txtComments.Text, "internal", "PASSWORD_PLACEHOLDER");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(null, ex.Message, "Recommend Galnotra", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        return;
                    }
                }
                // This line is reached only when one of the two calls returned without throwing,
                // and only then does the dialog close.
                MessageBox.Show(this, "Recommendation Sent", "Thank you", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.Close();

            }
        }

        private void btnClose_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void txtComments_TextChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// The sender field is prefilled from the saved Username when the form loads, so the user
        /// usually types only the friend's address.
        /// </summary>
        private void RecommendGalnoTra_Load(object sender, EventArgs e)
        {
            txtEmail.Text = RSSettings.Current.Username;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit Dispose. The base class is
            // released in every case.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecommendGalnoTra));
            this.label1 = new System.Windows.Forms.Label();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtComments = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtReceiver = new System.Windows.Forms.TextBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(309, 32);
            this.label1.TabIndex = 4;
            this.label1.Text = "Use this screen to recommened GalnoTra to a friend!";
            // 
            // btnSubmit
            // 
            this.btnSubmit.Location = new System.Drawing.Point(15, 192);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(164, 23);
            this.btnSubmit.TabIndex = 3;
            this.btnSubmit.Text = "Send Recommendation";
            this.btnSubmit.UseVisualStyleBackColor = true;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(231, 192);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(87, 23);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 79);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Friend\'s Email:";
            this.label2.Click += new System.EventHandler(this.label2_Click);
            // 
            // txtComments
            // 
            this.txtComments.Location = new System.Drawing.Point(110, 104);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComments.Size = new System.Drawing.Size(208, 82);
            this.txtComments.TabIndex = 2;
            this.txtComments.Text = resources.GetString("txtComments.Text");
            this.txtComments.TextChanged += new System.EventHandler(this.txtComments_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 104);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(59, 26);
            this.label4.TabIndex = 13;
            this.label4.Text = "Additional \r\nComments:";
            // 
            // txtReceiver
            // 
            this.txtReceiver.Location = new System.Drawing.Point(110, 79);
            this.txtReceiver.Name = "txtReceiver";
            this.txtReceiver.Size = new System.Drawing.Size(208, 20);
            this.txtReceiver.TabIndex = 1;
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(110, 54);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(208, 20);
            this.txtEmail.TabIndex = 0;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(13, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(60, 13);
            this.label5.TabIndex = 16;
            this.label5.Text = "Your Email:";
            // 
            // RecommendGalnoTra
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(333, 221);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtReceiver);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecommendGalnoTra";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Recommend GalnoTra to a friend";
            this.Load += new System.EventHandler(this.RecommendGalnoTra_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    /// <summary>
    /// Form that shows server-listed hardware and software items which are neither archived nor
    /// hidden, each with an "Add To Pack" link cell.
    /// </summary>
    public class OtherPackableItems : System.Windows.Forms.Form
    {
        /// <summary>
        /// Xml string from the server, set by the parent before the window loads
        /// </summary>
        public string ServerXml;

        /// <summary>
        /// Both tables are null until the first HiddenOrArchive call builds them. After that they
        /// are never reloaded, so files added later are not seen by this form instance.
        /// </summary>
        private System.Collections.Hashtable m_ArchivedItems = null;
        private System.Collections.Hashtable m_HiddenItems = null;

        private System.Windows.Forms.ListView lstResultsOther;
        private System.Windows.Forms.ColumnHeader colicon;
        private System.Windows.Forms.ColumnHeader colname;
        private System.Windows.Forms.ColumnHeader colstatus;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components = null;

        public OtherPackableItems()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// FillList runs here, so a null or malformed ServerXml makes the load throw.
        /// </summary>
        private void OtherPackableItems_Load(object sender, System.EventArgs e)
        {
            FillList();
        }

        /// <summary>
        /// Will get packable items with server xml and populate ListView
        /// </summary>
        private void FillList()
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(ServerXml);
            // The list is cleared first so that a second fill does not duplicate rows.
            lstResultsOther.Items.Clear();
            // This path uses fixed positions. ChildNodes[1] is the second top-level node, which is
            // the root element only when exactly one node, such as a declaration, comes before it.
            // Within the root, hardware is the second child of the first child and software the
            // second child of the second child. A missing position yields null, and the next step
            // then throws.
            XmlNode specificHardware = doc.ChildNodes[1].ChildNodes[0].ChildNodes[1];
            foreach (XmlElement el in specificHardware)
            {
                // Every child must be an element; a comment or text node here makes the loop's
                // cast throw.
                // Filtering is by the locationid attribute, matched against the root id of the
                // archived and hidden files. A missing locationid throws.
                if (HiddenOrArchive(Convert.ToInt32(el.Attributes["locationid"].Value))) continue;
                this.AddItem(el, true);

            }
            XmlNode specificSoftware = doc.ChildNodes[1].ChildNodes[1].ChildNodes[1];
            foreach (XmlElement el in specificSoftware)
            {
                if (HiddenOrArchive(Convert.ToInt32(el.Attributes["locationid"].Value))) continue;
                this.AddItem(el, false);
            }
        }

        /// <summary>
        /// Add single item to list, sets the type (hardware or software)
        /// </summary>
        public void AddItem(XmlElement el, bool is_hardware)
        {
            // AddItem writes a type attribute into the XML element itself and keeps the element in
            // Tag. The element therefore carries its hardware or software kind to the click
            // handler. Appending a second type attribute replaces the first rather than
            // duplicating it.
            ListViewItem item = new ListViewItem();
            XmlAttribute type_att = el.OwnerDocument.CreateAttribute("type");
            type_att.Value = is_hardware ? "hardware" : "software";
            el.Attributes.Append(type_att);
            item.Tag = el;
            // Image 0 marks hardware and image 1 marks software, as the first two entries of
            // imageList1.
            item.ImageIndex = is_hardware ? 0 : 1;
            // The subitem order is fixed. Index 0 is the empty icon cell, index 1 is the name, and
            // index 2 is the link text that the drawing, timer and click handlers depend on.
            item.SubItems.Add(el.Attributes["name"].Value);
            item.SubItems.Add("Add To Pack");
            lstResultsOther.Items.Add(item);
        }

        /// <summary>
        /// Each table is built from the integer id on the root element of every document that
        /// RSInfoFiles.GetItems returns. For example, an archived file whose root has id="42"
        /// stores key 42, so an element with locationid="42" is filtered out. Hashtable.Add throws
        /// if two files share an id.
        /// </summary>
        private bool HiddenOrArchive(int id)
        {
            if (m_ArchivedItems == null)
            {
                List<XmlDocument> archivedXmlDocuments = RSInfoFiles.GetItems(RSSettings.Current.ArchiveDirectory);
                m_ArchivedItems = new System.Collections.Hashtable();
                foreach (XmlDocument doc in archivedXmlDocuments)
                {
                    m_ArchivedItems.Add(Convert.ToInt32(doc.DocumentElement.Attributes["id"].Value), 1);
                }
            }
            if (m_HiddenItems == null)
            {
                List<XmlDocument> hiddenXmlDocuments = RSInfoFiles.GetItems(RSSettings.Current.HiddenDirectory);
                m_HiddenItems = new System.Collections.Hashtable();
                foreach (XmlDocument doc in hiddenXmlDocuments)
                {
                    m_HiddenItems.Add(Convert.ToInt32(doc.DocumentElement.Attributes["id"].Value), 1);
                }
            }

            if (m_ArchivedItems.Contains(id) || m_HiddenItems.Contains(id))
                return true;
            else
                return false;
        }

        private void lstResultsOther_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            if (e.Graphics == null)
                return;
            // For a row whose left edge is 0, the icon is drawn 16×16 at x 30, inside the 50-pixel
            // icon column. No text is drawn for column 0.
            Rectangle r = new Rectangle(e.Bounds.Left + 30, e.Bounds.Top, 16, 16);
            e.Graphics.DrawImage(e.Item.ImageList.Images[e.Item.ImageIndex], r);
        }

        private void lstResultsOther_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            // Cells in column index 2 or 3 are drawn underlined in blue to look like links. All
            // other cells use default text drawing.
            if (e.ColumnIndex == 2 || e.ColumnIndex == 3)
            {
                // A new underlined font is made and disposed on every paint of such a cell.
                using (Font f = new Font(lstResultsOther.Font, FontStyle.Underline))
                    e.Graphics.DrawString(e.SubItem.Text, f, Brushes.Blue, e.Bounds);
            }
            else
                e.DrawText();
        }

        private void lstResultsOther_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Headers are left to the system's own drawing even though the list is owner-drawn.
            e.DrawDefault = true;
        }



        /// <summary>
        /// The timer starts enabled with the default interval and recolors the link subitem of
        /// every row on each tick.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            foreach (ListViewItem item in lstResultsOther.Items)
            {
                item.SubItems[2].ForeColor = Color.Blue;
            }
        }

        private void lstResultsOther_MouseDown(object sender, MouseEventArgs e)
        {
            // The hit test resolves the exact cell, so only a press on the link cell matches. A
            // press on the name or icon cell does not.
            ListViewHitTestInfo hit = lstResultsOther.HitTest(e.Location);
            if (hit.SubItem == null)
                return;
            if (hit.SubItem.Text == "Add To Pack")
            {
                // When the check fails, only the login dialog is shown. The user must click the
                // link again afterwards to add the item.
                if (!RSSettings.Current.ValidateUserFree())
                {
                    using (LoginRS freelogin = new LoginRS())
                        freelogin.ShowDialog();
                }
                else
                {
                    XmlElement el = hit.Item.Tag as XmlElement;
                    if (el == null)
                        return;
                    using (AddToPack atp = new AddToPack())
                    {
                        // The itemid and name attributes come from the element stored by AddItem.
                        // A missing or non-numeric itemid throws here.
                        atp.ItemID = Convert.ToInt32(el.Attributes["itemid"].Value);
                        atp.ItemName = el.Attributes["name"].Value;
                        if (atp.ShowDialog(this) == DialogResult.Cancel)
                            return;
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This container owns imageList1 and timer1, so disposing it also stops the timer.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OtherPackableItems));
            this.lstResultsOther = new System.Windows.Forms.ListView();
            this.colicon = new System.Windows.Forms.ColumnHeader("Icon1.ico");
            this.colname = new System.Windows.Forms.ColumnHeader();
            this.colstatus = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lstResultsOther
            // 
            this.lstResultsOther.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colicon,
            this.colname,
            this.colstatus});
            this.lstResultsOther.GridLines = true;
            this.lstResultsOther.Location = new System.Drawing.Point(3, 0);
            this.lstResultsOther.Name = "lstResultsOther";
            this.lstResultsOther.OwnerDraw = true;
            this.lstResultsOther.Size = new System.Drawing.Size(409, 181);
            this.lstResultsOther.SmallImageList = this.imageList1;
            this.lstResultsOther.TabIndex = 9;
            this.lstResultsOther.UseCompatibleStateImageBehavior = false;
            this.lstResultsOther.View = System.Windows.Forms.View.Details;
            this.lstResultsOther.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.lstResultsOther_DrawItem);
            this.lstResultsOther.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.lstResultsOther_DrawSubItem);
            this.lstResultsOther.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.lstResultsOther_DrawColumnHeader);
            this.lstResultsOther.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstResultsOther_MouseDown);
            // 
            // colicon
            // 
            this.colicon.Text = "   ";
            this.colicon.Width = 50;
            // 
            // colname
            // 
            this.colname.Text = "Component";
            this.colname.Width = 210;
            // 
            // colstatus
            // 
            this.colstatus.Text = "";
            this.colstatus.Width = 145;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ico34.ico");
            this.imageList1.Images.SetKeyName(1, "Setup_Install.ico");
            this.imageList1.Images.SetKeyName(2, "ico69.ico");
            this.imageList1.Images.SetKeyName(3, "ico106.ico");
            this.imageList1.Images.SetKeyName(4, "ico107.ico");
            this.imageList1.Images.SetKeyName(5, "ico111.ico");
            this.imageList1.Images.SetKeyName(6, "ico114.ico");
            this.imageList1.Images.SetKeyName(7, "ico145.ico");
            this.imageList1.Images.SetKeyName(8, "ico161.ico");
            this.imageList1.Images.SetKeyName(9, "ico184.ico");
            this.imageList1.Images.SetKeyName(10, "Icon1.ico");
            this.imageList1.Images.SetKeyName(11, "Check_Items_16x16.bmp");
            this.imageList1.Images.SetKeyName(12, "UnCheck_Items_32x16.bmp");
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // OtherPackableItems
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(416, 186);
            this.Controls.Add(this.lstResultsOther);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "OtherPackableItems";
            this.Text = "Other Packable Items";
            this.Load += new System.EventHandler(this.OtherPackableItems_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
