/*
 * Second page for copying a folder: it prefills the source with clsHandlers.getInstallFolder and
 * asks for a destination. Next checks the source with checkFolder, then copies it with
 * clsHandlers.CopyFolder and reports success, or shows the exception's message and stays.
 * frmStep2b reuses checkFolder. Back returns to the step-one page found by name, and Cancel or
 * closing the window go to clsHandlers.cancelSetup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace IVSASetup
{

    /// <summary>
    /// Step 2 for "Copy my existing GTA folder and prepare the copy".
    /// </summary>
    public class frmStep2a : Form
    {
        private Button buttonCancel;
        private Button buttonBack;
        private Button buttonNext;
        private Label label4;
        private Label label3;
        private Label label2;
        private Label label1;
        private TextBox textBoxSource;
        private TextBox textBoxDestination;

        public frmStep2a()
        {
            Icon = IVSASetup.Properties.Resources.IVSA3_Icon;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.buttonCancel = new Button();
            this.buttonBack = new Button();
            this.buttonNext = new Button();
            this.label4 = new Label();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.textBoxSource = new TextBox();
            this.textBoxDestination = new TextBox();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = Color.FromArgb(39, 39, 39);
            this.buttonCancel.FlatAppearance.BorderColor = Color.FromArgb(74, 74, 74);
            this.buttonCancel.FlatAppearance.BorderSize = 2;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.Black;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = Color.White;
            this.buttonCancel.Location = new Point(12, 229);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(90, 29);
            this.buttonCancel.TabIndex = 22;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.BackColor = Color.FromArgb(39, 39, 39);
            this.buttonBack.FlatAppearance.BorderColor = Color.FromArgb(74, 74, 74);
            this.buttonBack.FlatAppearance.BorderSize = 2;
            this.buttonBack.FlatAppearance.MouseDownBackColor = Color.Black;
            this.buttonBack.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.buttonBack.FlatStyle = FlatStyle.Flat;
            this.buttonBack.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonBack.ForeColor = Color.White;
            this.buttonBack.Location = new Point(313, 229);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new Size(90, 29);
            this.buttonBack.TabIndex = 21;
            this.buttonBack.Text = "< Back";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.BackColor = Color.FromArgb(39, 39, 39);
            this.buttonNext.FlatAppearance.BorderColor = Color.FromArgb(74, 74, 74);
            this.buttonNext.FlatAppearance.BorderSize = 2;
            this.buttonNext.FlatAppearance.MouseDownBackColor = Color.Black;
            this.buttonNext.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.buttonNext.FlatStyle = FlatStyle.Flat;
            this.buttonNext.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonNext.ForeColor = Color.White;
            this.buttonNext.Location = new Point(409, 229);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(90, 29);
            this.buttonNext.TabIndex = 20;
            this.buttonNext.Text = "Next >";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // label4
            // 
            this.label4.BackColor = Color.Transparent;
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(12, 140);
            this.label4.Name = "label4";
            this.label4.Size = new Size(487, 19);
            this.label4.TabIndex = 25;
            this.label4.Text = "Copy it to:";
            // 
            // label3
            // 
            this.label3.BackColor = Color.Transparent;
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(12, 77);
            this.label3.Name = "label3";
            this.label3.Size = new Size(487, 19);
            this.label3.TabIndex = 23;
            this.label3.Text = "Your existing GTA folder:";
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label2.BackColor = Color.Transparent;
            this.label2.ForeColor = Color.LightGray;
            this.label2.Location = new Point(17, 28);
            this.label2.Name = "label2";
            this.label2.Size = new Size(373, 19);
            this.label2.TabIndex = 18;
            this.label2.Text = "Setup will copy your GTA folder and prepare the copy.";
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(381, 19);
            this.label1.TabIndex = 17;
            this.label1.Text = "Copy the GTA Folder";
            // 
            // textBoxSource
            // 
            this.textBoxSource.BackColor = Color.FromArgb(39, 39, 39);
            this.textBoxSource.ForeColor = Color.White;
            this.textBoxSource.Location = new Point(12, 99);
            this.textBoxSource.Name = "textBoxSource";
            this.textBoxSource.Size = new Size(487, 23);
            this.textBoxSource.TabIndex = 24;
            // 
            // textBoxDestination
            // 
            this.textBoxDestination.BackColor = Color.FromArgb(39, 39, 39);
            this.textBoxDestination.ForeColor = Color.White;
            this.textBoxDestination.Location = new Point(12, 162);
            this.textBoxDestination.Name = "textBoxDestination";
            this.textBoxDestination.Size = new Size(487, 23);
            this.textBoxDestination.TabIndex = 26;
            // 
            // frmStep2a
            // 
            this.AutoScaleDimensions = new SizeF(7F, 18F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(511, 330);
            this.Controls.Add(this.textBoxDestination);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxSource);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "frmStep2a";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GTA IV: San Andreas Setup";
            this.FormClosing += new FormClosingEventHandler(this.frmStep2a_FormClosing);
            this.Load += new EventHandler(this.frmStep2a_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Tells what checkGTA found wrong with folder, and returns true only when it holds a
        /// supported GTAIV.exe or EFLC.exe.
        /// </summary>
        internal static bool checkFolder(string folder)
        {
            // checkGTA's answer is split at '|': the first field is a status code, and any status
            // other than OKE or FND needs at least two more fields, which string.Format places
            // into the GTAVersion text.
            string[] result = clsHandlers.checkGTA(folder).Split('|');
            if (result[0] == "OKE") return true;
            if (result[0] == "FND")
                MessageBox.Show(string.Format(FPL.Get("GTANotFound"), folder), FPL.Get("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            else
                MessageBox.Show(string.Format(FPL.Get("GTAVersion"), result[1], result[2]), FPL.Get("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            return false;
        }

        //Events
        private void buttonBack_Click(object sender, EventArgs e)
        {
            frmStep1 oStep1 = (frmStep1)clsHandlers.GetForm("frmStep1");
            oStep1.Show();
            this.Hide();
        }

        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Nothing is copied unless the source passes checkFolder, which has already shown its
            // own warning.
            if (!checkFolder(textBoxSource.Text)) return;
            try
            {
                clsHandlers.CopyFolder(textBoxSource.Text, textBoxDestination.Text);
            }
            catch (Exception oException)
            {
                // On failure the page stays open with the entered paths, so they can be corrected
                // and Next pressed again.
                MessageBox.Show(oException.Message, FPL.Get("Warning"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            MessageBox.Show(string.Format(FPL.Get("FolderReady"), textBoxDestination.Text), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            clsHandlers.cancelSetup();
        }

        private void frmStep2a_FormClosing(object sender, FormClosingEventArgs e)
        {
            // As in frmStep1: only the close that cancelSetup starts goes through.
            e.Cancel = !clsHandlers.closing;
            if (e.Cancel) clsHandlers.cancelSetup();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (Bitmap oBackground = IVSASetup.Properties.Resources.Background)
                e.Graphics.DrawImage(oBackground, new Rectangle(Point.Empty, this.ClientSize));
        }

        private void frmStep2a_Load(object sender, EventArgs e)
        {
            FPL.SetTexts(this);
            // Load runs once, at the hidden first show from frmMain, so the source is prefilled
            // then and later edits are kept.
            textBoxSource.Text = clsHandlers.getInstallFolder();
        }
    }
}
