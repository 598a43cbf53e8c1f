using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.ExceptionServices;

using FTSCommon;

namespace FTSGUI
{
    /// <summary>
    /// Opens up a small window that asks the user which derivative
    /// method and which order should be calculated.
    /// </summary>
    public class QueryDerivativeOptionsDialog : Form
    {
        protected bool m_queryLinearSpace;

        public TraceCalculationOption selectedOption;
        public uint selectedOrder;
        public bool selectedLinearSpace;

        private System.Windows.Forms.ComboBox cb_DerivativeMethod;
        private System.Windows.Forms.Button btn_Ok;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.ComboBox cb_Order;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lbl_Order;
        private System.Windows.Forms.CheckBox check_LinearSpace;

        public QueryDerivativeOptionsDialog(bool queryLinearSpace)
        {
            InitializeComponent();

            m_queryLinearSpace = queryLinearSpace;
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [HandleProcessCorruptedStateExceptions()]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                        components.Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cb_DerivativeMethod = new System.Windows.Forms.ComboBox();
            this.btn_Ok = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.cb_Order = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lbl_Order = new System.Windows.Forms.Label();
            this.check_LinearSpace = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // cb_DerivativeMethod
            // 
            this.cb_DerivativeMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DerivativeMethod.FormattingEnabled = true;
            this.cb_DerivativeMethod.Items.AddRange(new object[] {
            "Savitsky-Golay",
            "Finite Difference"});
            this.cb_DerivativeMethod.Location = new System.Drawing.Point(102, 22);
            this.cb_DerivativeMethod.Name = "cb_DerivativeMethod";
            this.cb_DerivativeMethod.Size = new System.Drawing.Size(157, 21);
            this.cb_DerivativeMethod.TabIndex = 0;
            // 
            // btn_Ok
            // 
            this.btn_Ok.Location = new System.Drawing.Point(184, 137);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Size = new System.Drawing.Size(75, 23);
            this.btn_Ok.TabIndex = 1;
            this.btn_Ok.Text = "Ok";
            this.btn_Ok.UseVisualStyleBackColor = true;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(268, 137);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // cb_Order
            // 
            this.cb_Order.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_Order.FormattingEnabled = true;
            this.cb_Order.Items.AddRange(new object[] {
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.cb_Order.Location = new System.Drawing.Point(102, 62);
            this.cb_Order.Name = "cb_Order";
            this.cb_Order.Size = new System.Drawing.Size(157, 21);
            this.cb_Order.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Method";
            // 
            // lbl_Order
            // 
            this.lbl_Order.AutoSize = true;
            this.lbl_Order.Location = new System.Drawing.Point(23, 70);
            this.lbl_Order.Name = "lbl_Order";
            this.lbl_Order.Size = new System.Drawing.Size(33, 13);
            this.lbl_Order.TabIndex = 5;
            this.lbl_Order.Text = "Order";
            // 
            // check_LinearSpace
            // 
            this.check_LinearSpace.AutoSize = true;
            this.check_LinearSpace.Location = new System.Drawing.Point(102, 102);
            this.check_LinearSpace.Name = "check_LinearSpace";
            this.check_LinearSpace.Size = new System.Drawing.Size(89, 17);
            this.check_LinearSpace.TabIndex = 6;
            this.check_LinearSpace.Text = "Linear Space";
            this.check_LinearSpace.UseVisualStyleBackColor = true;
            this.check_LinearSpace.Visible = false;
            // 
            // QueryDerivativeOptionsDialog
            // 
            this.AcceptButton = this.btn_Ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(355, 169);
            this.ControlBox = false;
            this.Controls.Add(this.check_LinearSpace);
            this.Controls.Add(this.lbl_Order);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cb_Order);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.cb_DerivativeMethod);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "QueryDerivativeOptionsDialog";
            this.Text = "Choose What to Calculate";
            this.Load += new System.EventHandler(this.QueryDerivativeOptionsDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            switch (cb_DerivativeMethod.SelectedIndex)
            {
                case 0:
                    selectedOption = TraceCalculationOption.SavitskyGolay;
                    break;
                case 1:
                    selectedOption = TraceCalculationOption.FiniteDifference;
                    break;
                default:
                    selectedOption = TraceCalculationOption.FiniteDifference;
                    break;
            }

            selectedOrder = (uint)cb_Order.SelectedIndex + 1;
            selectedLinearSpace = m_queryLinearSpace && check_LinearSpace.Checked;

            DialogResult = DialogResult.OK;
            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void QueryDerivativeOptionsDialog_Load(object sender, EventArgs e)
        {
            cb_Order.SelectedIndex = 0;
            cb_DerivativeMethod.SelectedIndex = 0;
            check_LinearSpace.Visible = m_queryLinearSpace;
        }
    }
}
