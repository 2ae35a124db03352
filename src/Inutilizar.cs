/*
 * Dialog that collects the CNPJ, state code, model, series, number range and justification for
 * voiding a range of invoice numbers. Clicking Inutilizar copies the trimmed field values into the
 * public fields and closes with OK; cancelling leaves them at their initial values.
 */
using System;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Dados da faixa de numeração a inutilizar. Cancelando, os campos ficam vazios.
    /// </summary>
    public class Inutilizar : System.Windows.Forms.Form
    {
        #region Definição dos campos

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtCNPJ;
        private System.Windows.Forms.TextBox txtUF;
        private System.Windows.Forms.TextBox txtModelo;
        private System.Windows.Forms.TextBox txtSerie;
        private System.Windows.Forms.TextBox txtNFInicial;
        private System.Windows.Forms.TextBox txtNFFinal;
        private System.Windows.Forms.TextBox txtJustificativa;
        private System.Windows.Forms.Button cmdInutilizar;
        private System.Windows.Forms.Button cmdCancelar;

        /// <summary>
        /// Read by the caller after the dialog closes; numeric fields stay 0 until Inutilizar is
        /// clicked.
        /// </summary>
        public string CNPJ = "";
        public int UF = 0;
        public int MODELO = 0;
        public int SERIE = 0;
        public double NFINICIAL = 0;
        public double NFFINAL = 0;
        public string JUSTIFICATIVA = "";

        public Inutilizar()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtCNPJ = new System.Windows.Forms.TextBox();
            this.txtUF = new System.Windows.Forms.TextBox();
            this.txtModelo = new System.Windows.Forms.TextBox();
            this.txtSerie = new System.Windows.Forms.TextBox();
            this.txtNFInicial = new System.Windows.Forms.TextBox();
            this.txtNFFinal = new System.Windows.Forms.TextBox();
            this.txtJustificativa = new System.Windows.Forms.TextBox();
            this.cmdInutilizar = new System.Windows.Forms.Button();
            this.cmdCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labels
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Text = "CNPJ:";
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Text = "Código da UF:";
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Text = "Modelo (55/65):";
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Text = "Série:";
            this.label5.Location = new System.Drawing.Point(12, 119);
            this.label5.Text = "NF inicial:";
            this.label6.Location = new System.Drawing.Point(12, 145);
            this.label6.Text = "NF final:";
            this.label7.Location = new System.Drawing.Point(12, 171);
            this.label7.Text = "Justificativa:";
            // 
            // caixas de texto
            // 
            this.txtCNPJ.Location = new System.Drawing.Point(120, 12);
            this.txtCNPJ.Name = "txtCNPJ";
            this.txtCNPJ.Size = new System.Drawing.Size(150, 20);
            this.txtUF.Location = new System.Drawing.Point(120, 38);
            this.txtUF.Name = "txtUF";
            this.txtUF.Size = new System.Drawing.Size(50, 20);
            this.txtModelo.Location = new System.Drawing.Point(120, 64);
            this.txtModelo.Name = "txtModelo";
            this.txtModelo.Size = new System.Drawing.Size(50, 20);
            this.txtSerie.Location = new System.Drawing.Point(120, 90);
            this.txtSerie.Name = "txtSerie";
            this.txtSerie.Size = new System.Drawing.Size(50, 20);
            this.txtNFInicial.Location = new System.Drawing.Point(120, 116);
            this.txtNFInicial.Name = "txtNFInicial";
            this.txtNFInicial.Size = new System.Drawing.Size(100, 20);
            this.txtNFFinal.Location = new System.Drawing.Point(120, 142);
            this.txtNFFinal.Name = "txtNFFinal";
            this.txtNFFinal.Size = new System.Drawing.Size(100, 20);
            this.txtJustificativa.Location = new System.Drawing.Point(120, 168);
            this.txtJustificativa.Name = "txtJustificativa";
            this.txtJustificativa.Size = new System.Drawing.Size(300, 20);
            // 
            // cmdInutilizar
            // 
            this.cmdInutilizar.Location = new System.Drawing.Point(264, 200);
            this.cmdInutilizar.Name = "cmdInutilizar";
            this.cmdInutilizar.Size = new System.Drawing.Size(75, 25);
            this.cmdInutilizar.Text = "Inutilizar";
            this.cmdInutilizar.Click += new System.EventHandler(this.cmdInutilizar_Click);
            // 
            // cmdCancelar
            // 
            this.cmdCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancelar.Location = new System.Drawing.Point(345, 200);
            this.cmdCancelar.Name = "cmdCancelar";
            this.cmdCancelar.Size = new System.Drawing.Size(75, 25);
            this.cmdCancelar.Text = "Cancelar";
            // 
            // Inutilizar
            // 
            this.AcceptButton = this.cmdInutilizar;
            this.CancelButton = this.cmdCancelar;
            this.ClientSize = new System.Drawing.Size(432, 237);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.label1, this.label2, this.label3, this.label4, this.label5, this.label6, this.label7,
                this.txtCNPJ, this.txtUF, this.txtModelo, this.txtSerie, this.txtNFInicial, this.txtNFFinal, this.txtJustificativa, this.cmdInutilizar, this.cmdCancelar });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Inutilizar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Inutilizar Numeração";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void cmdInutilizar_Click(object sender, EventArgs e)
        {
            CNPJ = txtCNPJ.Text.Trim();
            // TryParse writes 0 into the field when the text is not a number, e.g. an empty or
            // "5a" UF gives 0, and the dialog still closes with OK.
            int.TryParse(txtUF.Text.Trim(), out UF);
            int.TryParse(txtModelo.Text.Trim(), out MODELO);
            int.TryParse(txtSerie.Text.Trim(), out SERIE);
            // The range limits are parsed as double and are not compared with each other here.
            double.TryParse(txtNFInicial.Text.Trim(), out NFINICIAL);
            double.TryParse(txtNFFinal.Text.Trim(), out NFFINAL);
            JUSTIFICATIVA = txtJustificativa.Text.Trim();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
