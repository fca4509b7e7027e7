/*
 * A fixed-size dialog that stays on top of other windows and shows read-only text inside a group
 * box, with an Exit button that closes it. The two picture boxes start hidden, and the text boxes
 * start empty; they are exposed for outside code to set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LANSAVEX
{
    public class Form_Arguments : Form
    {
        private IContainer components;
        public GroupBox LANSAVEX_GUI_GroupBoxTotal;
        internal PictureBox LANSAVEX_GUI_PictureBox_NotAlarmed;
        public PictureBox LANSAVEX_GUI_PictureBox_Alarm;
        public TextBox LANSAVEX_GUI_TextBox_TypeExecution;
        public TextBox TextBox_CommandLineArguments;
        internal Label Label1;
        internal Button LANSAVEX_GUI_Button_Exit;

        public Form_Arguments()
        {
            InitializeComponent();
        }

        private void LANSAVEX_GUI_Button_Exit_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// The designer container is disposed only on an explicit Dispose call, not from a
        /// finalizer; the base form then releases its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form_Arguments));
            this.LANSAVEX_GUI_GroupBoxTotal = new GroupBox();
            this.LANSAVEX_GUI_PictureBox_NotAlarmed = new PictureBox();
            this.LANSAVEX_GUI_PictureBox_Alarm = new PictureBox();
            this.LANSAVEX_GUI_TextBox_TypeExecution = new TextBox();
            this.TextBox_CommandLineArguments = new TextBox();
            this.Label1 = new Label();
            this.LANSAVEX_GUI_Button_Exit = new Button();
            this.LANSAVEX_GUI_GroupBoxTotal.SuspendLayout();
            ((ISupportInitialize)(this.LANSAVEX_GUI_PictureBox_NotAlarmed)).BeginInit();
            ((ISupportInitialize)(this.LANSAVEX_GUI_PictureBox_Alarm)).BeginInit();
            this.SuspendLayout();
            // 
            // LANSAVEX_GUI_GroupBoxTotal
            // 
            this.LANSAVEX_GUI_GroupBoxTotal.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.LANSAVEX_GUI_GroupBoxTotal.Controls.Add(this.LANSAVEX_GUI_PictureBox_NotAlarmed);
            this.LANSAVEX_GUI_GroupBoxTotal.Controls.Add(this.LANSAVEX_GUI_PictureBox_Alarm);
            this.LANSAVEX_GUI_GroupBoxTotal.Controls.Add(this.LANSAVEX_GUI_TextBox_TypeExecution);
            this.LANSAVEX_GUI_GroupBoxTotal.Controls.Add(this.TextBox_CommandLineArguments);
            this.LANSAVEX_GUI_GroupBoxTotal.Controls.Add(this.Label1);
            this.LANSAVEX_GUI_GroupBoxTotal.Location = new System.Drawing.Point(16, 15);
            this.LANSAVEX_GUI_GroupBoxTotal.Margin = new Padding(4, 4, 4, 4);
            this.LANSAVEX_GUI_GroupBoxTotal.Name = "LANSAVEX_GUI_GroupBoxTotal";
            this.LANSAVEX_GUI_GroupBoxTotal.Padding = new Padding(4, 4, 4, 4);
            this.LANSAVEX_GUI_GroupBoxTotal.Size = new System.Drawing.Size(623, 210);
            this.LANSAVEX_GUI_GroupBoxTotal.TabIndex = 7;
            this.LANSAVEX_GUI_GroupBoxTotal.TabStop = false;
            this.LANSAVEX_GUI_GroupBoxTotal.Text = "Start option";
            // 
            // LANSAVEX_GUI_PictureBox_NotAlarmed
            // 
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.Image = LANSAVEX.Properties.Resources.Camera;
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.Location = new System.Drawing.Point(531, 21);
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.Margin = new Padding(4, 4, 4, 4);
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.Name = "LANSAVEX_GUI_PictureBox_NotAlarmed";
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.Size = new System.Drawing.Size(43, 39);
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.TabIndex = 10;
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.TabStop = false;
            this.LANSAVEX_GUI_PictureBox_NotAlarmed.Visible = false;
            // 
            // LANSAVEX_GUI_PictureBox_Alarm
            // 
            this.LANSAVEX_GUI_PictureBox_Alarm.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LANSAVEX_GUI_PictureBox_Alarm.Location = new System.Drawing.Point(531, 21);
            this.LANSAVEX_GUI_PictureBox_Alarm.Margin = new Padding(4, 4, 4, 4);
            this.LANSAVEX_GUI_PictureBox_Alarm.Name = "LANSAVEX_GUI_PictureBox_Alarm";
            this.LANSAVEX_GUI_PictureBox_Alarm.Size = new System.Drawing.Size(43, 39);
            this.LANSAVEX_GUI_PictureBox_Alarm.TabIndex = 9;
            this.LANSAVEX_GUI_PictureBox_Alarm.TabStop = false;
            this.LANSAVEX_GUI_PictureBox_Alarm.Visible = false;
            // 
            // LANSAVEX_GUI_TextBox_TypeExecution
            // 
            this.LANSAVEX_GUI_TextBox_TypeExecution.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LANSAVEX_GUI_TextBox_TypeExecution.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LANSAVEX_GUI_TextBox_TypeExecution.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LANSAVEX_GUI_TextBox_TypeExecution.Location = new System.Drawing.Point(96, 23);
            this.LANSAVEX_GUI_TextBox_TypeExecution.Margin = new Padding(4, 4, 4, 4);
            this.LANSAVEX_GUI_TextBox_TypeExecution.Multiline = true;
            this.LANSAVEX_GUI_TextBox_TypeExecution.Name = "LANSAVEX_GUI_TextBox_TypeExecution";
            this.LANSAVEX_GUI_TextBox_TypeExecution.ReadOnly = true;
            this.LANSAVEX_GUI_TextBox_TypeExecution.Size = new System.Drawing.Size(417, 26);
            this.LANSAVEX_GUI_TextBox_TypeExecution.TabIndex = 4;
            this.LANSAVEX_GUI_TextBox_TypeExecution.TextAlign = HorizontalAlignment.Center;
            // 
            // TextBox_CommandLineArguments
            // 
            this.TextBox_CommandLineArguments.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.TextBox_CommandLineArguments.Location = new System.Drawing.Point(200, 68);
            this.TextBox_CommandLineArguments.Margin = new Padding(4, 4, 4, 4);
            this.TextBox_CommandLineArguments.Multiline = true;
            this.TextBox_CommandLineArguments.Name = "TextBox_CommandLineArguments";
            this.TextBox_CommandLineArguments.ReadOnly = true;
            this.TextBox_CommandLineArguments.Size = new System.Drawing.Size(413, 100);
            this.TextBox_CommandLineArguments.TabIndex = 3;
            // 
            // Label1
            // 
            this.Label1.AutoSize = true;
            this.Label1.Location = new System.Drawing.Point(25, 68);
            this.Label1.Margin = new Padding(4, 0, 4, 0);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(168, 17);
            this.Label1.TabIndex = 1;
            this.Label1.Text = "Command line arguments";
            // 
            // LANSAVEX_GUI_Button_Exit
            // 
            this.LANSAVEX_GUI_Button_Exit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.LANSAVEX_GUI_Button_Exit.Location = new System.Drawing.Point(539, 233);
            this.LANSAVEX_GUI_Button_Exit.Margin = new Padding(4, 4, 4, 4);
            this.LANSAVEX_GUI_Button_Exit.Name = "LANSAVEX_GUI_Button_Exit";
            this.LANSAVEX_GUI_Button_Exit.Size = new System.Drawing.Size(100, 28);
            this.LANSAVEX_GUI_Button_Exit.TabIndex = 8;
            this.LANSAVEX_GUI_Button_Exit.Text = "Exit";
            this.LANSAVEX_GUI_Button_Exit.UseVisualStyleBackColor = true;
            this.LANSAVEX_GUI_Button_Exit.Click += new EventHandler(this.LANSAVEX_GUI_Button_Exit_Click);
            // 
            // Form_Arguments
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(655, 268);
            this.Controls.Add(this.LANSAVEX_GUI_Button_Exit);
            this.Controls.Add(this.LANSAVEX_GUI_GroupBoxTotal);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 4, 4, 4);
            this.Name = "Form_Arguments";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "LANSAVEX-Milestone -- Arguments";
            this.TopMost = true;
            this.LANSAVEX_GUI_GroupBoxTotal.ResumeLayout(false);
            this.LANSAVEX_GUI_GroupBoxTotal.PerformLayout();
            ((ISupportInitialize)(this.LANSAVEX_GUI_PictureBox_NotAlarmed)).EndInit();
            ((ISupportInitialize)(this.LANSAVEX_GUI_PictureBox_Alarm)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
