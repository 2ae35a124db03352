/*
 * Windows Forms screen that lists NF-e (model 55) and NFC-e (model 65) notes from a local Access
 * database and takes each one through the SEFAZ web services: signing, schema validation, lot
 * submission, receipt query, service status, number voiding, event export, DANFE printing and
 * e-mail. Menu_Load reads state, environment and certificate settings through DadosServ, picks the
 * signing certificate, and sets up two server objects: Servidor for model 55 and ServidorC for
 * everything else, including NFC-e. VerificaTipo derives each grid row's stage from database
 * columns, and that stage colours the grid in Lista, enables buttons and gates every action.
 * Enviar and Consultar move a note forward by writing flags back to Faturamento_NotaFiscal and
 * leaving request and response XML files under NFe\<code>, which MontaNFeFim and the export later
 * merge into procNFe files. An optional timer loop repeats sending and querying for all pending
 * notes, with per-note attempt counters stored in the database.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using NFe3;
using System.Security.Cryptography.X509Certificates;

using System.Security.Cryptography.Xml;
using System.Net.Security;
using System.Net;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Holds the state every action shares: the certificate, both server objects, the state and
    /// environment codes, and the bound grid whose column positions the handlers read directly.
    /// </summary>
    public class Menu : System.Windows.Forms.Form
    {
        #region Definição dos campos

        private System.Windows.Forms.Button cmdEnvia;
        private System.Windows.Forms.DataGridView listNota;
        private System.Windows.Forms.Button cmdEmitir;
        private System.Windows.Forms.Button cmdEvento;
        private System.Windows.Forms.Button cmdConsulta;
        private System.Windows.Forms.Button cmdDPEC;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker Data1;
        private System.Windows.Forms.DateTimePicker Data2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button cmdStatus;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.FolderBrowserDialog Diretorio;
        private System.Windows.Forms.Button btInutilizar;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label L1;
        private System.Windows.Forms.Label L2;
        private System.Windows.Forms.Label L3;
        private System.Windows.Forms.Label L4;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtCliente;
        private System.Windows.Forms.Button btLocalizar;
        private System.Windows.Forms.CheckBox chkAntigo;
        private System.Windows.Forms.Button cmdFechar;
        private System.Windows.Forms.GroupBox groupAuto;
        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Button cmdAutoCancela;
        private System.Windows.Forms.Timer timerAuto;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Certificate picked in Menu_Load. Enviar and btInutilizar sign with its private key, and
        /// Servidor and ServidorC receive it through Certifica, so every network action depends on
        /// Load having set it.
        /// </summary>
        private X509Certificate2 oCertificado;
        /// <summary>
        /// Handle of the external DANFE viewer started in old print mode. It is null until first
        /// started, so the Kill calls on it sit in try blocks that swallow the resulting exception.
        /// </summary>
        private System.Diagnostics.Process eDanfe;
        /// <summary>
        /// Log window created near the end of Menu_Load. The send, query and e-mail routines write
        /// progress through Publicar, so they rely on Load having created it.
        /// </summary>
        public Resultado Mensagem;
        /// <summary>
        /// When true, Menu_Load ends by calling AtivaContinuo, which starts the unattended send and
        /// query loop without any click.
        /// </summary>
        public bool AutoAuto;

        /// <summary>
        /// Cria o gerenciador de notas.
        /// </summary>
        /// <param name="envioAutomatico">Ativa o envio automático ao carregar.</param>
        public Menu(bool envioAutomatico)
        {
            InitializeComponent();
            // The flag is only stored here. Nothing starts yet, because the certificate and server
            // setup in Menu_Load must happen first.
            AutoAuto = envioAutomatico;
        }

        /// <summary>
        /// Releases the component container, which owns timerAuto because the timer was created
        /// with this.components. The controls are released through the base Form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. groupAuto is added to Controls first, so it sits on top and covers
        /// nearly the whole client area; it starts hidden, and AtivaContinuo shows it to cover the
        /// grid and buttons during automatic mode. timerAuto ticks every 3000 ms but starts
        /// disabled. cmdDPEC starts hidden and disabled. The grid is read-only with full-row
        /// selection, which the send and query handlers rely on when they walk SelectedRows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Menu));
            this.cmdEnvia = new System.Windows.Forms.Button();
            this.listNota = new System.Windows.Forms.DataGridView();
            this.cmdEmitir = new System.Windows.Forms.Button();
            this.cmdEvento = new System.Windows.Forms.Button();
            this.cmdConsulta = new System.Windows.Forms.Button();
            this.cmdDPEC = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.Data1 = new System.Windows.Forms.DateTimePicker();
            this.Data2 = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdStatus = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.Diretorio = new System.Windows.Forms.FolderBrowserDialog();
            this.btInutilizar = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.L1 = new System.Windows.Forms.Label();
            this.L2 = new System.Windows.Forms.Label();
            this.L3 = new System.Windows.Forms.Label();
            this.L4 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtCliente = new System.Windows.Forms.TextBox();
            this.btLocalizar = new System.Windows.Forms.Button();
            this.chkAntigo = new System.Windows.Forms.CheckBox();
            this.cmdFechar = new System.Windows.Forms.Button();
            this.groupAuto = new System.Windows.Forms.GroupBox();
            this.cmdAutoCancela = new System.Windows.Forms.Button();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.timerAuto = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.listNota)).BeginInit();
            this.groupAuto.SuspendLayout();
            this.SuspendLayout();
            // 
            // cmdEnvia
            // 
            this.cmdEnvia.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdEnvia.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.cmdEnvia.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdEnvia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEnvia.Image = ((System.Drawing.Image)(resources.GetObject("cmdEnvia.Image")));
            this.cmdEnvia.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdEnvia.Location = new System.Drawing.Point(8, 288);
            this.cmdEnvia.Name = "cmdEnvia";
            this.cmdEnvia.Size = new System.Drawing.Size(179, 45);
            this.cmdEnvia.TabIndex = 1;
            this.cmdEnvia.Text = "&1 - Transmitir NFe";
            this.cmdEnvia.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdEnvia.UseVisualStyleBackColor = false;
            this.cmdEnvia.Click += new System.EventHandler(this.cmdEnvia_Click);
            // 
            // listNota
            // 
            this.listNota.AllowUserToAddRows = false;
            this.listNota.AllowUserToDeleteRows = false;
            this.listNota.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listNota.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.listNota.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.listNota.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.listNota.Location = new System.Drawing.Point(8, 46);
            this.listNota.Name = "listNota";
            this.listNota.ReadOnly = true;
            this.listNota.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.listNota.Size = new System.Drawing.Size(734, 219);
            this.listNota.TabIndex = 0;
            this.listNota.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.listNota_CellEnter);
            this.listNota.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.listNota_CellContentClick);
            // 
            // cmdEmitir
            // 
            this.cmdEmitir.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdEmitir.BackColor = System.Drawing.Color.FromArgb(128, 255, 128);
            this.cmdEmitir.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdEmitir.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEmitir.Image = ((System.Drawing.Image)(resources.GetObject("cmdEmitir.Image")));
            this.cmdEmitir.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdEmitir.Location = new System.Drawing.Point(378, 288);
            this.cmdEmitir.Name = "cmdEmitir";
            this.cmdEmitir.Size = new System.Drawing.Size(179, 45);
            this.cmdEmitir.TabIndex = 3;
            this.cmdEmitir.Text = "&3 - Imprimir e E-mail";
            this.cmdEmitir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdEmitir.UseVisualStyleBackColor = false;
            this.cmdEmitir.Click += new System.EventHandler(this.cmdEmitir_Click);
            // 
            // cmdEvento
            // 
            this.cmdEvento.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdEvento.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdEvento.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdEvento.Image = ((System.Drawing.Image)(resources.GetObject("cmdEvento.Image")));
            this.cmdEvento.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdEvento.Location = new System.Drawing.Point(8, 339);
            this.cmdEvento.Name = "cmdEvento";
            this.cmdEvento.Size = new System.Drawing.Size(179, 45);
            this.cmdEvento.TabIndex = 5;
            this.cmdEvento.Text = "&Evento (CCe/Canc)";
            this.cmdEvento.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdEvento.UseVisualStyleBackColor = true;
            this.cmdEvento.Click += new System.EventHandler(this.cmdEvento_Click);
            // 
            // cmdConsulta
            // 
            this.cmdConsulta.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdConsulta.BackColor = System.Drawing.Color.FromArgb(255, 192, 128);
            this.cmdConsulta.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdConsulta.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdConsulta.Image = ((System.Drawing.Image)(resources.GetObject("cmdConsulta.Image")));
            this.cmdConsulta.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdConsulta.Location = new System.Drawing.Point(193, 288);
            this.cmdConsulta.Name = "cmdConsulta";
            this.cmdConsulta.Size = new System.Drawing.Size(179, 45);
            this.cmdConsulta.TabIndex = 2;
            this.cmdConsulta.Text = "&2 - Consultar Autoriz.";
            this.cmdConsulta.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdConsulta.UseVisualStyleBackColor = false;
            this.cmdConsulta.Click += new System.EventHandler(this.cmdConsulta_Click);
            // 
            // cmdDPEC
            // 
            this.cmdDPEC.BackColor = System.Drawing.SystemColors.Control;
            this.cmdDPEC.Enabled = false;
            this.cmdDPEC.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdDPEC.Location = new System.Drawing.Point(761, 3);
            this.cmdDPEC.Name = "cmdDPEC";
            this.cmdDPEC.Size = new System.Drawing.Size(50, 38);
            this.cmdDPEC.TabIndex = 11;
            this.cmdDPEC.Text = "Gerar DPEC";
            this.cmdDPEC.UseVisualStyleBackColor = false;
            this.cmdDPEC.Visible = false;
            this.cmdDPEC.Click += new System.EventHandler(this.cmdDPEC_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(97, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Periodo das Notas:";
            // 
            // Data1
            // 
            this.Data1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Data1.Location = new System.Drawing.Point(108, 13);
            this.Data1.Name = "Data1";
            this.Data1.Size = new System.Drawing.Size(100, 20);
            this.Data1.TabIndex = 9;
            this.Data1.ValueChanged += new System.EventHandler(this.Data1_ValueChanged);
            // 
            // Data2
            // 
            this.Data2.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.Data2.Location = new System.Drawing.Point(233, 13);
            this.Data2.Name = "Data2";
            this.Data2.Size = new System.Drawing.Size(100, 20);
            this.Data2.TabIndex = 10;
            this.Data2.ValueChanged += new System.EventHandler(this.Data2_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(214, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "a";
            // 
            // cmdStatus
            // 
            this.cmdStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdStatus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdStatus.Image = ((System.Drawing.Image)(resources.GetObject("cmdStatus.Image")));
            this.cmdStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdStatus.Location = new System.Drawing.Point(563, 288);
            this.cmdStatus.Name = "cmdStatus";
            this.cmdStatus.Size = new System.Drawing.Size(179, 45);
            this.cmdStatus.TabIndex = 4;
            this.cmdStatus.Text = "Testar Serviço";
            this.cmdStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdStatus.UseVisualStyleBackColor = true;
            this.cmdStatus.Click += new System.EventHandler(this.cmdStatus_Click);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button1.Location = new System.Drawing.Point(378, 339);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(179, 45);
            this.button1.TabIndex = 7;
            this.button1.Text = "Exportar todos XML";
            this.button1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // btInutilizar
            // 
            this.btInutilizar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btInutilizar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btInutilizar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btInutilizar.Image = ((System.Drawing.Image)(resources.GetObject("btInutilizar.Image")));
            this.btInutilizar.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btInutilizar.Location = new System.Drawing.Point(193, 339);
            this.btInutilizar.Name = "btInutilizar";
            this.btInutilizar.Size = new System.Drawing.Size(179, 45);
            this.btInutilizar.TabIndex = 6;
            this.btInutilizar.Text = "Inutilizar Numeração";
            this.btInutilizar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btInutilizar.UseVisualStyleBackColor = true;
            this.btInutilizar.Click += new System.EventHandler(this.btInutilizar_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(11, 270);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(357, 13);
            this.label3.TabIndex = 19;
            this.label3.Text = "Selecione a linha da NFe acima e escolha o comando abaixo:";
            // 
            // L1
            // 
            this.L1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.L1.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            this.L1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.L1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L1.Location = new System.Drawing.Point(8, 406);
            this.L1.Name = "L1";
            this.L1.Size = new System.Drawing.Size(179, 20);
            this.L1.TabIndex = 20;
            this.L1.Text = "Não enviadas:";
            this.L1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // L2
            // 
            this.L2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.L2.BackColor = System.Drawing.Color.FromArgb(255, 192, 128);
            this.L2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.L2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L2.Location = new System.Drawing.Point(193, 406);
            this.L2.Name = "L2";
            this.L2.Size = new System.Drawing.Size(179, 20);
            this.L2.TabIndex = 21;
            this.L2.Text = "Falta autorizar:";
            this.L2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // L3
            // 
            this.L3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.L3.BackColor = System.Drawing.Color.FromArgb(128, 255, 128);
            this.L3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.L3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L3.Location = new System.Drawing.Point(378, 406);
            this.L3.Name = "L3";
            this.L3.Size = new System.Drawing.Size(179, 20);
            this.L3.TabIndex = 22;
            this.L3.Text = "Notas prontas:";
            this.L3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // L4
            // 
            this.L4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.L4.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            this.L4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.L4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.L4.Location = new System.Drawing.Point(563, 406);
            this.L4.Name = "L4";
            this.L4.Size = new System.Drawing.Size(179, 20);
            this.L4.TabIndex = 23;
            this.L4.Text = "Canceladas:";
            this.L4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(9, 392);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(107, 13);
            this.label8.TabIndex = 24;
            this.label8.Text = "Status das NFe's:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(346, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(42, 13);
            this.label4.TabIndex = 25;
            this.label4.Text = "Cliente:";
            // 
            // txtCliente
            // 
            this.txtCliente.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCliente.Location = new System.Drawing.Point(394, 12);
            this.txtCliente.Name = "txtCliente";
            this.txtCliente.Size = new System.Drawing.Size(251, 20);
            this.txtCliente.TabIndex = 26;
            // 
            // btLocalizar
            // 
            this.btLocalizar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btLocalizar.Location = new System.Drawing.Point(651, 10);
            this.btLocalizar.Name = "btLocalizar";
            this.btLocalizar.Size = new System.Drawing.Size(91, 24);
            this.btLocalizar.TabIndex = 27;
            this.btLocalizar.Text = "Localizar";
            this.btLocalizar.UseVisualStyleBackColor = true;
            this.btLocalizar.Click += new System.EventHandler(this.btLocalizar_Click);
            // 
            // chkAntigo
            // 
            this.chkAntigo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkAntigo.AutoSize = true;
            this.chkAntigo.BackColor = System.Drawing.SystemColors.Control;
            this.chkAntigo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkAntigo.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.chkAntigo.Location = new System.Drawing.Point(422, 269);
            this.chkAntigo.Name = "chkAntigo";
            this.chkAntigo.Size = new System.Drawing.Size(132, 17);
            this.chkAntigo.TabIndex = 28;
            this.chkAntigo.TabStop = false;
            this.chkAntigo.Text = "Impressão modo antigo";
            this.chkAntigo.UseVisualStyleBackColor = false;
            // 
            // cmdFechar
            // 
            this.cmdFechar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdFechar.BackColor = System.Drawing.SystemColors.Control;
            this.cmdFechar.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.cmdFechar.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdFechar.Image = ((System.Drawing.Image)(resources.GetObject("cmdFechar.Image")));
            this.cmdFechar.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdFechar.Location = new System.Drawing.Point(563, 339);
            this.cmdFechar.Name = "cmdFechar";
            this.cmdFechar.Size = new System.Drawing.Size(179, 45);
            this.cmdFechar.TabIndex = 8;
            this.cmdFechar.Text = "Envio Automatico";
            this.cmdFechar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdFechar.UseVisualStyleBackColor = false;
            this.cmdFechar.Click += new System.EventHandler(this.cmdFechar_Click);
            // 
            // groupAuto
            // 
            this.groupAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupAuto.Controls.Add(this.cmdAutoCancela);
            this.groupAuto.Controls.Add(this.progress);
            this.groupAuto.Location = new System.Drawing.Point(7, 3);
            this.groupAuto.Name = "groupAuto";
            this.groupAuto.Size = new System.Drawing.Size(740, 422);
            this.groupAuto.TabIndex = 29;
            this.groupAuto.TabStop = false;
            this.groupAuto.Visible = false;
            // 
            // cmdAutoCancela
            // 
            this.cmdAutoCancela.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAutoCancela.Location = new System.Drawing.Point(258, 336);
            this.cmdAutoCancela.Name = "cmdAutoCancela";
            this.cmdAutoCancela.Size = new System.Drawing.Size(224, 42);
            this.cmdAutoCancela.TabIndex = 1;
            this.cmdAutoCancela.Text = "Cancelar modo automático";
            this.cmdAutoCancela.UseVisualStyleBackColor = true;
            this.cmdAutoCancela.Click += new System.EventHandler(this.cmdAutoCancela_Click);
            // 
            // progress
            // 
            this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progress.Location = new System.Drawing.Point(172, 177);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(397, 68);
            this.progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progress.TabIndex = 0;
            // 
            // timerAuto
            // 
            this.timerAuto.Interval = 3000;
            this.timerAuto.Tick += new System.EventHandler(this.timerAuto_Tick);
            // 
            // Menu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(754, 431);
            this.Controls.Add(this.groupAuto);
            this.Controls.Add(this.chkAntigo);
            this.Controls.Add(this.btLocalizar);
            this.Controls.Add(this.txtCliente);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.L4);
            this.Controls.Add(this.L3);
            this.Controls.Add(this.L2);
            this.Controls.Add(this.L1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btInutilizar);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cmdStatus);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Data2);
            this.Controls.Add(this.Data1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmdDPEC);
            this.Controls.Add(this.cmdFechar);
            this.Controls.Add(this.cmdConsulta);
            this.Controls.Add(this.cmdEvento);
            this.Controls.Add(this.cmdEmitir);
            this.Controls.Add(this.listNota);
            this.Controls.Add(this.cmdEnvia);
            this.Name = "Menu";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Exemplar - Gerenciamento das Notas Fiscais Eletrônicas";
            this.Load += new System.EventHandler(this.Menu_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Menu_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.listNota)).EndInit();
            this.groupAuto.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Index of the last row that the send, query and print handlers worked on. It is set only
        /// while a current row exists.
        /// </summary>
        int UltimaSelecao = 0;
        /// <summary>
        /// Number of notes still to send or query after the last Lista run (red plus orange rows);
        /// Menu_FormClosing warns when it is above zero. Lista resets it at the start, so if
        /// listing fails midway it holds only what was counted before the failure.
        /// </summary>
        int NFpendente = 0;

        /// <summary>
        /// Web service client for codes starting with 55, for model 55 voiding and for the manual
        /// status check. DadosServ and Menu_Load set its server through DefineEstado before any
        /// request.
        /// </summary>
        Servidores Servidor = new Servidores();
        /// <summary>
        /// Web service client for every code that does not start with 55 (NFC-e included), for
        /// model 65 voiding and for the silent status check used by automatic mode.
        /// </summary>
        ServidorNFC ServidorC = new ServidorNFC();
        /// <summary>
        /// State code taken from the first two digits of the company city's IBGE code, with 35 as
        /// the default. It is sent as cUF in status requests and handed to the event screen.
        /// </summary>
        public int iEstado = 35;
        /// <summary>
        /// Environment code read from configuration. The value 2 selects the test server labels in
        /// DadosServ, and the current value is written as tpAmb in the receipt query, status and
        /// voiding requests.
        /// </summary>
        public int iAmbiente = 2;
        /// <summary>
        /// Server label: a state acronym, or a test label such as SP-Teste or SVRS-Teste when
        /// iAmbiente is 2. It appears in the window title and is passed to ServidorC and the event
        /// screen.
        /// </summary>
        public string sEstado = "SP-Teste";

        /// <summary>
        /// Source of the certificate: 1 means lookup by subject in the user's store, 2 an A1 file
        /// with password (A1end, A1sen), and 3 a CSP provider (CSPtype, CSPProvider). DadosServ
        /// forces values outside 1..3 back to 1.
        /// </summary>
        int tipoCert = 1; // tipo de certificado
        string A1end = "";
        string A1sen = "";
        int CSPtype = 0;
        string CSPProvider = "";

        string IENome = "";
        /// <summary>
        /// Token id and secret used by Enviar for the NFC-e QR code hash. DadosServ gives the id a
        /// fixed six-digit fallback when the setting is empty; the secret has no fallback.
        /// </summary>
        string nfceIdCSC = "";
        string nfceCSC = "";

        #region Carregamento e Inicio

        /// <summary>
        /// Startup sequence: set TLS flags, load settings (DadosServ), ask for the certificate and
        /// server, configure both servers, check certificate expiry, list today's notes, create the
        /// log window and optionally start automatic mode. Each fatal check shows a message and
        /// calls Application.Exit, which Menu_FormClosing recognises so that it skips its
        /// confirmation prompts. Any exception in the main block is shown with the prefix Load.
        /// </summary>
        private void Menu_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Turns on TLS 1.2, 1.1 and 1.0 for every ServicePointManager connection in the
                // process. The handlers that make web service calls set the same flags again
                // before their requests.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                // Passa estado e servidor de transmissão!
                DadosServ();

                // The title shows sEstado as DadosServ left it, so in test environment it shows
                // labels such as SP-Teste.
                this.Text = "Exemplar - Gerenciamento das NFC-e e NF-e 3.10 (UF: " + sEstado + ") v." + Application.ProductVersion;

                // Valida Certificado Digital escolhido..
                string cOut = "";
                string lServ = "";
                // The dialog receives Servidor's current server name, the environment and the
                // certificate type. It returns the chosen certificate subject in CerfOut and a
                // possibly changed server label in sServ.
                Escolhe_Certificado x = new Escolhe_Certificado();
                x.sServ = Servidor.RetornaServ();
                x.iAmb = iAmbiente;
                x.TipoCert = tipoCert;
                // Test server names without a hyphen are rewritten to the hyphenated labels used
                // elsewhere; for example SPTeste becomes SP-Teste. Only these six labels are
                // converted, and others pass through unchanged.
                if (x.sServ == "SPTeste") { x.sServ = "SP-Teste"; }
                if (x.sServ == "SVRSTeste") { x.sServ = "SVRS-Teste"; }
                if (x.sServ == "MSTeste") { x.sServ = "MS-Teste"; }
                if (x.sServ == "PRTeste") { x.sServ = "PR-Teste"; }
                if (x.sServ == "PETeste") { x.sServ = "PE-Teste"; }
                if (x.sServ == "RSTeste") { x.sServ = "RS-Teste"; }

                x.ShowDialog();
                cOut = x.CerfOut;
                lServ = x.sServ;
                x.Dispose();
                // The state code is copied as text to both servers after the dialog closes, and
                // ServidorC also receives the environment before DefineEstado is called below.
                Servidor.iEstado = iEstado.ToString();
                ServidorC.iEstado = iEstado.ToString();
                ServidorC.iAmbiente = iAmbiente;

                // An empty server label from the dialog is treated as fatal. Otherwise Servidor
                // takes the label from the dialog while ServidorC keeps sEstado from DadosServ, so
                // the two can differ if the user changed the server in the dialog.
                if (lServ.Length > 0)
                {
                    Servidor.DefineEstado(lServ);
                    ServidorC.DefineEstado(sEstado);
                }
                else
                {
                    MessageBox.Show("Servidor invalido!");
                    Application.Exit();
                }

                // The lookup depends on tipoCert: 1 searches the subject returned by the dialog, 2
                // opens the A1 file, and 3 matches the CSP key against the user's store. Each
                // lookup returns null when nothing is found, which the null check below reports.
                if (tipoCert == 1)
                {
                    if (cOut.Length > 0)
                    {
                    }
                    else
                    {
                        MessageBox.Show("Certificado invalido!");
                        Application.Exit();
                    }

                    // With tipoCert 1, the subject text from the dialog must match a certificate's
                    // Subject exactly (see obterCertificadoRepositorio).
                    oCertificado = obterCertificadoRepositorio(cOut);
                }
                if (tipoCert == 2)
                {
                    oCertificado = CertificadoA1(A1end, A1sen);
                }
                if (tipoCert == 3)
                {
                    oCertificado = CertificadoCSP(CSPtype, CSPProvider);
                }

                if (oCertificado == null)
                {
                    MessageBox.Show("Certificado Digital não encontrado");
                    Application.Exit();
                }

                // Enviar and btInutilizar sign with PrivateKey, so a certificate without an
                // accessible private key cannot be used for anything here.
                if (!oCertificado.HasPrivateKey)
                {
                    MessageBox.Show("Certificado Digital deve possuir chave privada.");
                    Application.Exit();
                }

                // Both servers receive the same certificate, so model 55 and model 65 requests are
                // made with one identity.
                Servidor.Certifica(oCertificado);
                ServidorC.Certifica(oCertificado);


                // Verifica a data de expiração do certificado
                DateTime lVencimento = DateTime.Now;
                DateTime hoje = DateTime.Now;
                // The expiration text is parsed back into a local date. If TryParse fails,
                // lVencimento becomes DateTime.MinValue and the certificate counts as expired.
                // Example: an expiry 20 days ahead is later than now, but now plus 30 days is past
                // it, so the warning appears; an expiry 40 days ahead shows nothing.
                DateTime.TryParse(oCertificado.GetExpirationDateString(), out lVencimento);
                if (lVencimento > hoje)
                {
                    hoje = hoje.AddDays(30);

                    if (hoje > lVencimento)
                    {
                        MessageBox.Show("Seu certificado está expirando!" + Environment.NewLine + Environment.NewLine + "Converse com seu contador para renovar ou adquirir outro certificado digital." + Environment.NewLine + "Data de expiração do certificado: " + lVencimento.ToShortDateString());
                    }
                }
                else
                {
                    MessageBox.Show("Seu certificado está VENCIDO!" + Environment.NewLine + Environment.NewLine + "Converse com seu contador para renovar ou adquirir outro certificado digital." + Environment.NewLine + "Data de expiração do certificado: " + lVencimento.ToShortDateString());
                    Application.Exit();
                }


                // Carrega lista de notas..
                listNota.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                // Setting the pickers can raise ValueChanged, and each event calls Lista. The
                // explicit call below covers the case where no event fired.
                Data1.Value = DateTime.Today;
                Data2.Value = DateTime.Today;
                Lista(false); // FALSE o comando indica que deve listar todas as notas do periodo selecionado sem fazer nenhum filtro por nota ja enviada
            }
            catch (Exception ex)
            {
                MessageBox.Show("Load " + ex.Message);
            }

            try
            {
                // The log window is created in its own try after listing. If construction fails,
                // Mensagem stays null, and the handlers that call Mensagem.Show fail.
                Mensagem = new Resultado();
            }
            catch { }

            // Automatic mode starts only after the certificate and servers are configured, because
            // the timer's first tick sends and queries at once.
            if (AutoAuto)
            {
                AtivaContinuo();
            }


        }// Load


        /// <summary>
        /// Reads company and configuration values from the local Access database into fields: state
        /// from the city's IBGE code, environment, certificate source and NFC-e token. Each read
        /// has its own try, so a failing query keeps the defaults set just before it and later
        /// reads still run. It calls DefineEstado on both servers as it goes; Menu_Load later
        /// replaces Servidor's choice with the dialog result.
        /// </summary>
        private void DadosServ()
        {
            DadosAccess pAccessDados = new DadosAccess();
            string nMunicipio = "";
            pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
            // Obtem codigo UF

            try
            {
                // The join links the company's city to its IBGE municipal code, and the first two
                // digits of that code are the state code. Example: a code beginning with 41 gives
                // iEstado 41, and the switch sets PR on both servers and in sEstado.
                pAccessDados.strSelecao = "SELECT Cad_Cidade.IBGE FROM Cad_Cidade INNER JOIN Cd_Empresa ON Cad_Cidade.Código = Cd_Empresa.Cidade";
                nMunicipio = pAccessDados.Exec_MAX_String();
                // Defaults are set before parsing. If the query returns fewer than two characters,
                // Substring throws and the catch keeps state 35 with SP-Teste. If the two
                // characters are not digits, TryParse sets iEstado to 0, no case matches, and
                // sEstado stays SP-Teste.
                iEstado = 35;
                iAmbiente = 2; // HOMOLOGACAO!
                sEstado = "SP-Teste";
                int.TryParse(nMunicipio.Substring(0, 2), out iEstado);
                // Each listed state code sets both servers and sEstado to its acronym. Codes not
                // listed leave them as set above, with iEstado holding the parsed number.
                switch (iEstado)
                {
                    case 11:
                        Servidor.DefineEstado("RO");
                        ServidorC.DefineEstado("RO");
                        sEstado = "RO";
                        break;
                    case 12:
                        Servidor.DefineEstado("AC");
                        ServidorC.DefineEstado("AC");
                        sEstado = "AC";
                        break;
                    case 13:
                        Servidor.DefineEstado("AM");
                        ServidorC.DefineEstado("AM");
                        sEstado = "AM";
                        break;
                    case 14:
                        Servidor.DefineEstado("RR");
                        ServidorC.DefineEstado("RR");
                        sEstado = "RR";
                        break;
                    case 15:
                        Servidor.DefineEstado("PA");
                        ServidorC.DefineEstado("PA");
                        sEstado = "PA";
                        break;
                    case 16:
                        Servidor.DefineEstado("AP");
                        ServidorC.DefineEstado("AP");
                        sEstado = "AP";
                        break;
                    case 17:
                        Servidor.DefineEstado("TO");
                        ServidorC.DefineEstado("TO");
                        sEstado = "TO";
                        break;
                    case 21:
                        Servidor.DefineEstado("MA");
                        ServidorC.DefineEstado("MA");
                        sEstado = "MA";
                        break;
                    case 22:
                        Servidor.DefineEstado("PI");
                        ServidorC.DefineEstado("PI");
                        sEstado = "PI";
                        break;
                    case 23:
                        Servidor.DefineEstado("CE");
                        ServidorC.DefineEstado("CE");
                        sEstado = "CE";
                        break;
                    case 24:
                        Servidor.DefineEstado("RN");
                        ServidorC.DefineEstado("RN");
                        sEstado = "RN";
                        break;
                    case 25:
                        Servidor.DefineEstado("PB");
                        ServidorC.DefineEstado("PB");
                        sEstado = "PB";
                        break;
                    case 26:
                        Servidor.DefineEstado("PE");
                        ServidorC.DefineEstado("PE");
                        sEstado = "PE";
                        break;
                    case 27:
                        Servidor.DefineEstado("AL");
                        ServidorC.DefineEstado("AL");
                        sEstado = "AL";
                        break;
                    case 28:
                        Servidor.DefineEstado("SE");
                        ServidorC.DefineEstado("SE");
                        sEstado = "SE";
                        break;
                    case 29:
                        Servidor.DefineEstado("BA");
                        ServidorC.DefineEstado("BA");
                        sEstado = "BA";
                        break;
                    case 31:
                        Servidor.DefineEstado("MG");
                        ServidorC.DefineEstado("MG");
                        sEstado = "MG";
                        break;
                    case 32:
                        Servidor.DefineEstado("ES");
                        ServidorC.DefineEstado("ES");
                        sEstado = "ES";
                        break;
                    case 33:
                        Servidor.DefineEstado("RJ");
                        ServidorC.DefineEstado("RJ");
                        sEstado = "RJ";
                        break;
                    case 35:
                        Servidor.DefineEstado("SP");
                        ServidorC.DefineEstado("SP");
                        sEstado = "SP";
                        break;
                    case 41:
                        Servidor.DefineEstado("PR");
                        ServidorC.DefineEstado("PR");
                        sEstado = "PR";
                        break;
                    case 42:
                        Servidor.DefineEstado("SC");
                        ServidorC.DefineEstado("SC");
                        sEstado = "SC";
                        break;
                    case 43:
                        Servidor.DefineEstado("RS");
                        ServidorC.DefineEstado("RS");
                        sEstado = "RS";
                        break;
                    case 50:
                        Servidor.DefineEstado("MS");
                        ServidorC.DefineEstado("MS");
                        sEstado = "MS";
                        break;
                    case 51:
                        Servidor.DefineEstado("MT");
                        ServidorC.DefineEstado("MT");
                        sEstado = "MT";
                        break;
                    case 52:
                        Servidor.DefineEstado("GO");
                        ServidorC.DefineEstado("GO");
                        sEstado = "GO";
                        break;
                    case 53:
                        Servidor.DefineEstado("DF");
                        ServidorC.DefineEstado("DF");
                        sEstado = "DF";
                        break;
                }
            }
            catch { }

            // Passa ambiente de trasmissão!
            string nAmbiente;
            try
            {
                // In test environment (2), only states 35, 50, 41, 26 and 43 get their own test
                // server label here; any other state uses SVRS-Teste. For environment 1, or any
                // other value, the production acronyms from the switch remain.
                pAccessDados.strSelecao = "SELECT CD_Configura.NFE_AMBIENTE FROM CD_Configura";
                nAmbiente = "1";
                nAmbiente = pAccessDados.Exec_MAX_String();
                // TryParse writes 0 into iAmbiente when the text is not a number, and 0 matches
                // neither the test branch nor the production URL table in QrCodeUrl, which then
                // uses its test entries.
                int.TryParse(nAmbiente, out iAmbiente);
                if (iAmbiente == 2)
                {
                    iAmbiente = 2; // HOMOLOGACAO!
                    if (iEstado == 35) { sEstado = "SP-Teste"; Servidor.DefineEstado("SP-Teste"); ServidorC.DefineEstado("SP-Teste"); }
                    else
                        if (iEstado == 50) { sEstado = "MS-Teste"; Servidor.DefineEstado("MS-Teste"); ServidorC.DefineEstado("MS-Teste"); }
                        else
                            if (iEstado == 41) { sEstado = "PR-Teste"; Servidor.DefineEstado("PR-Teste"); ServidorC.DefineEstado("PR-Teste"); }
                            else
                                if (iEstado == 26) { sEstado = "PE-Teste"; Servidor.DefineEstado("PE-Teste"); ServidorC.DefineEstado("PE-Teste"); }
                                else
                                    if (iEstado == 43) { sEstado = "RS-Teste"; Servidor.DefineEstado("RS-Teste"); ServidorC.DefineEstado("RS-Teste"); }
                                    else { sEstado = "SVRS-Teste"; Servidor.DefineEstado("SVRS-Teste"); ServidorC.DefineEstado("SVRS-Teste"); }
                }
            }
            catch { }

            try
            {
                // Reads the environment again on its own, so iAmbiente ends as the parsed
                // configuration value (0 for non-numeric text) even if the block above threw after
                // changing it. The server labels chosen above are not touched.
                pAccessDados.strSelecao = "SELECT CD_Configura.NFE_AMBIENTE FROM CD_Configura";
                nAmbiente = "1";
                nAmbiente = pAccessDados.Exec_MAX_String();
                int.TryParse(nAmbiente, out iAmbiente);
            }
            catch { }

            // Tipo de certificado...
            tipoCert = 1;
            // The certificate settings are reset before reading, so a repeated call starts from
            // the file-store default with empty path, password and provider.
            A1end = "";
            A1sen = "";
            CSPtype = 0;
            CSPProvider = "";
            IENome = "";

            try
            {
                // Config row 164 holds the certificate source. Empty text keeps 1, and parsed
                // values outside 1..3 are forced back to 1: '4' becomes 1, and non-numeric text
                // gives 0, which also becomes 1.
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=164));";
                string n164 = "1";
                n164 = pAccessDados.Exec_MAX_String();
                if (n164.Length > 0)
                {
                    int.TryParse(n164, out tipoCert);
                }
                if (tipoCert < 1 || tipoCert > 3)
                    tipoCert = 1;
            }
            catch { }

            if (tipoCert == 1)
            {
                try
                {
                    pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=169));";
                    IENome = pAccessDados.Exec_MAX_String();
                }
                catch { }
            }
            // The A1 file path and password come from two config rows. If the query fails they
            // stay empty, and CertificadoA1 then returns null, which Menu_Load reports as
            // certificate not found.
            if (tipoCert == 2)
            {
                try
                {
                    pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=165));";
                    A1end = pAccessDados.Exec_MAX_String();

                    pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=166));";
                    A1sen = pAccessDados.Exec_MAX_String();
                }
                catch { }
            }
            // The CSP provider type must parse as an integer. Non-numeric text gives 0, which
            // CspParameters receives as the provider type; the provider name is used as read.
            if (tipoCert == 3)
            {
                try
                {
                    pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=167));";
                    string n167 = pAccessDados.Exec_MAX_String();
                    int.TryParse(n167, out CSPtype);

                    pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=168));";
                    CSPProvider = pAccessDados.Exec_MAX_String();
                }
                catch { }
            }

            // The token settings are cleared first. An empty id gets a fixed six-digit fallback,
            // while an empty secret stays empty and triggers Enviar's configuration warning when
            // an NFC-e is sent.
            nfceIdCSC = "";
            nfceCSC = "";
            try
            {
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=173));";
                nfceIdCSC = pAccessDados.Exec_MAX_String();
                if(nfceIdCSC.Length==0)
                    nfceIdCSC = "000001";
            }
            catch { }

            try
            {
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=172));";
                nfceCSC = pAccessDados.Exec_MAX_String();
            }
            catch { }

        }

        #endregion

        /// <summary>
        /// Every change of either date reloads the grid, and the txtCliente filter is applied again
        /// too, since Lista reads it on each call.
        /// </summary>
        private void Data1_ValueChanged(object sender, System.EventArgs e)
        {
            Lista(false);// FALSE o comando indica que deve listar todas as notas do periodo selecionado sem fazer nenhum filtro por nota ja enviada
        }
        private void Data2_ValueChanged(object sender, System.EventArgs e)
        {
            Lista(false);// FALSE o comando indica que deve listar todas as notas do periodo selecionado sem fazer nenhum filtro por nota ja enviada
        }
        /// <summary>
        /// Rebinds the grid to a fresh query, recolours every row by its stage, then updates the
        /// four counters and NFpendente. With tirarAutorizada true (used by the timer), dates and
        /// filter are ignored and every note with Código above 650000000 that is neither authorized
        /// nor cancelled is loaded, oldest first. With false, the date range is loaded, optionally
        /// narrowed by client, newest first. A failure shows a message, and the counters keep what
        /// was counted up to that point.
        /// </summary>
        private void Lista(bool tirarAutorizada)
        {
            // Le o periodo escolhido e preenche a lista de notas...
            int Nenviadas, Nconsultas, Nprontas, Nlinhas, Ncanceladas;
            Nenviadas = 0; Nconsultas = 0; Nprontas = 0; Ncanceladas = 0;
            NFpendente = 0;
            try
            {
                // Replaces the designer's Fill sizing so columns fit their content after each
                // reload.
                listNota.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
                listNota.AllowUserToAddRows = false;
                listNota.AllowUserToDeleteRows = false;
                listNota.ReadOnly = true;
                DadosAccess pAccessDados = new DadosAccess();
                pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";

                if (tirarAutorizada)
                {
                    pAccessDados.strSelecao = "SELECT Código, Nome, (NaturezaUF & '.' & NaturezaOp) as CFOP, DataEmissao, NFe_Chave, NFe_ArquivoXML, (NFe_AssinadoXML) as nRecibo, NFe_stAssinado, NFe_stValidado, NFe_stEnviado, NFe_stAutorizado, NFe_stDanfe, NFe_Protocolo, NFe_dhRecibo, NFe_DigVal, Cancelado FROM Faturamento_NotaFiscal WHERE ((Código > 650000000) and (NFe_stAutorizado = false) and (Cancelado = false)) ORDER BY Código ASC";
                }
                else
                {

                    // A filter that parses as a positive number is taken as a client id; any other
                    // text is a name prefix. Dates are embedded as Access literals in
                    // month/day/year order, so 5 March becomes #3/5/<year>#, whatever the regional
                    // settings.
                    if (txtCliente.Text.Trim().Length > 0)
                    {
                        long cliente = 0;
                        // Text such as '0' or '-3' parses but is not above zero, so it falls
                        // through to the name search.
                        long.TryParse(txtCliente.Text.Trim(), out cliente);
                        if (cliente > 0)
                        {
                            pAccessDados.strSelecao = "SELECT Código, Nome, (NaturezaUF & '.' & NaturezaOp) as CFOP, DataEmissao, NFe_Chave, NFe_ArquivoXML, (NFe_AssinadoXML) as nRecibo, NFe_stAssinado, NFe_stValidado, NFe_stEnviado, NFe_stAutorizado, NFe_stDanfe, NFe_Protocolo, NFe_dhRecibo, NFe_DigVal, Cancelado FROM Faturamento_NotaFiscal WHERE (((DataEmissao) >= #" + Data1.Value.Month.ToString() + "/" + Data1.Value.Day.ToString() + "/" + Data1.Value.Year.ToString() + "#) and ((DataEmissao) <= #" + Data2.Value.Month.ToString() + "/" + Data2.Value.Day.ToString() + "/" + Data2.Value.Year.ToString() + "#) AND ((Faturamento_NotaFiscal.Cliente)=" + cliente + ")) ORDER BY Código DESC";
                        }
                        else
                        {
                            string strNome = "";
                            // Asterisks become SQL wildcards, and single quotes are doubled so a
                            // name such as d'Avila stays inside the string literal. Example:
                            // 'Sil*a' becomes Like 'Sil%a%'.
                            strNome = txtCliente.Text.Replace("*","%").Replace("'", "''").Trim();
                            pAccessDados.strSelecao = "SELECT Código, Nome, (NaturezaUF & '.' & NaturezaOp) as CFOP, DataEmissao, NFe_Chave, NFe_ArquivoXML, (NFe_AssinadoXML) as nRecibo, NFe_stAssinado, NFe_stValidado, NFe_stEnviado, NFe_stAutorizado, NFe_stDanfe, NFe_Protocolo, NFe_dhRecibo, NFe_DigVal, Cancelado FROM Faturamento_NotaFiscal WHERE (((DataEmissao) >= #" + Data1.Value.Month.ToString() + "/" + Data1.Value.Day.ToString() + "/" + Data1.Value.Year.ToString() + "#) and ((DataEmissao) <= #" + Data2.Value.Month.ToString() + "/" + Data2.Value.Day.ToString() + "/" + Data2.Value.Year.ToString() + "#) AND ((Faturamento_NotaFiscal.Nome) Like '" + strNome + "%')) ORDER BY Código DESC";
                        }
                    }
                    else
                    {
                        pAccessDados.strSelecao = "SELECT Código, Nome, (NaturezaUF & '.' & NaturezaOp) as CFOP, DataEmissao, NFe_Chave, NFe_ArquivoXML, (NFe_AssinadoXML) as nRecibo, NFe_stAssinado, NFe_stValidado, NFe_stEnviado, NFe_stAutorizado, NFe_stDanfe, NFe_Protocolo, NFe_dhRecibo, NFe_DigVal, Cancelado FROM Faturamento_NotaFiscal WHERE (((DataEmissao) >= #" + Data1.Value.Month.ToString() + "/" + Data1.Value.Day.ToString() + "/" + Data1.Value.Year.ToString() + "#) and ((DataEmissao) <= #" + Data2.Value.Month.ToString() + "/" + Data2.Value.Day.ToString() + "/" + Data2.Value.Year.ToString() + "#)) ORDER BY Código DESC";
                    }
                }

                DataSet pDataSet = pAccessDados.Get_DS();

                // Tables[0] carries the 16 selected columns in order. VerificaTipo and the
                // handlers read them by position (0 Código, 4 NFe_Chave, 5 NFe_ArquivoXML, 6
                // nRecibo, 9 NFe_stEnviado, 10 NFe_stAutorizado, 12 NFe_Protocolo, 15 Cancelado),
                // so reordering the SELECT changes what they read.
                listNota.DataSource = pDataSet.Tables[0];

                foreach (DataGridViewRow Linha in listNota.Rows)
                {
                    // ------------------------------------------------
                    StatusNFe pStatus = StatusNFe.NEnviada;
                    pStatus = VerificaTipo(Linha.Index);
                    Color pCor = Color.White;
                    switch (pStatus)
                    {
                        case StatusNFe.NEnviada:
                            // Ainda não foi enviada
                            pCor = Color.FromArgb(255, 192, 192); // Vermelho claro
                            Nenviadas = Nenviadas + 1;
                            break;
                        case StatusNFe.NConsulta:
                            // Ainda não foi consultada!
                            pCor = Color.FromArgb(255, 192, 128); // Laranja claro
                            Nconsultas = Nconsultas + 1;
                            break;
                        case StatusNFe.Pronta:
                            // Está tudo pronto estou Ok!
                            pCor = Color.FromArgb(128, 255, 128); // Verde claro
                            Nprontas = Nprontas + 1;
                            break;
                        case StatusNFe.Cancelada:
                            // Está cancelada, tudo OK!
                            pCor = Color.FromArgb(255, 255, 128); // Amarelo claro
                            Ncanceladas = Ncanceladas + 1;
                            break;
                    }

                    // Colours each of the row's 16 cells. The bound has to equal the number of
                    // selected columns, or the cell indexer throws and the remaining rows stay
                    // uncoloured.
                    for (Nlinhas = 0; Nlinhas < 16; Nlinhas++)
                    {
                        listNota[Nlinhas, Linha.Index].Style.BackColor = pCor;
                    }
                    // Each row is deselected after colouring, so the list opens with no selection
                    // and the send and query handlers report that nothing is selected until the
                    // user picks rows.
                    listNota.Rows[Linha.Index].Selected = false;
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show("Lista " + ex.Message);
            }

            // Pending means still to send or still to query; authorized and cancelled notes do not
            // count.
            NFpendente = Nenviadas + Nconsultas;

            L1.Text = "Não enviadas: " + Nenviadas.ToString();
            L2.Text = "Falta autorizar: " + Nconsultas.ToString();
            L3.Text = "Notas prontas: " + Nprontas.ToString();
            L4.Text = "Canceladas: " + Ncanceladas.ToString();
        }
        /// <summary>
        /// Derives a note's stage from its grid row. The checks run in order, and each later match
        /// overwrites the earlier one. The default is NEnviada; a non-empty receipt with
        /// NFe_stEnviado gives NConsulta; a non-empty protocol with NFe_stAutorizado gives Pronta;
        /// Cancelado overrides everything. Example: receipt '123', sent true and protocol empty
        /// give NConsulta, and the same row with Cancelado true gives Cancelada. If a cell read
        /// throws, fields read before it keep their values and the rest stay at their defaults.
        /// </summary>
        private StatusNFe VerificaTipo(int Linha)
        {
            StatusNFe Lstatus = StatusNFe.NEnviada;
            // Verifica se a nota ja foi enviada..
            string n_arquivo = "";
            string n_recibo = "";

            bool n_enviado = false;
            bool n_autorizado = false;
            string n_protocolo = "";
            bool n_cancelado = false;

            // Verifica campos do DataGridView
            try
            {
                n_arquivo = Convert.ToString(listNota.Rows[Linha].Cells[5].Value);// NFe_ArquivoXML
                n_recibo = Convert.ToString(listNota.Rows[Linha].Cells[6].Value);// nRecibo

                n_enviado = Convert.ToBoolean(listNota.Rows[Linha].Cells[9].Value);// NFe_stEnviado
                n_autorizado = Convert.ToBoolean(listNota.Rows[Linha].Cells[10].Value);// NFe_stAutorizado

                n_protocolo = Convert.ToString(listNota.Rows[Linha].Cells[12].Value);// NFe_Protocolo
                n_cancelado = Convert.ToBoolean(listNota.Rows[Linha].Cells[15].Value);// Cancelado
            }
            catch { }
            // Verifica condições para preencher comandos / coloração
            try
            {
                // A stored XML path means NEnviada, and an empty path gives the same stage.
                // Whether the file really exists is checked later, in Enviar.
                if (n_arquivo.Length > 0)
                {
                    Lstatus = StatusNFe.NEnviada; // Ainda não foi enviada
                }
                if ((n_recibo.Length > 0) && (n_enviado))
                {
                    Lstatus = StatusNFe.NConsulta; // Ainda não foi consultada!
                }
                if ((n_protocolo.Length > 0) && (n_autorizado))
                {
                    Lstatus = StatusNFe.Pronta; // Está tudo pronto estou Ok!
                }

                // verificar campo de cancelada para coloração
                if (n_cancelado)
                {
                    Lstatus = StatusNFe.Cancelada; // cancelado OK!
                }
            }
            catch
            {
            }
            return Lstatus;
        }

        #region Envio

        /// <summary>
        /// Sends each selected row whose stage is NEnviada; rows in other stages are skipped
        /// without a message. The button is disabled so it cannot be clicked again during the pass,
        /// and it is re-enabled at the end and on the empty-selection return. Each note's result
        /// text from Enviar is passed to the log, then the grid is reloaded once.
        /// </summary>
        private void cmdEnvia_Click(object sender, System.EventArgs e)
        {
            cmdEnvia.Enabled = false;
            Mensagem.Show();
            
            Mensagem.Publicar("===================================================================");
            Mensagem.Publicar("ENVIANDO NF-E");
            Mensagem.Publicar("===================================================================");

            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                string pChave = "";
                string pNota = "";
                string pAssinado = "";

                // Tem alguma nota selecionada?
                if (listNota.SelectedRows.Count <= 0)
                {
                    Mensagem.Publicar("Não exitem notas selecionadas!");
                    cmdEnvia.Enabled = true;
                    return;
                }
                StatusNFe pStatus;
                string rTransmite;
                foreach (DataGridViewRow Selecao in listNota.SelectedRows)
                {
                    try
                    {
                        if (listNota.CurrentRow != null)
                        {
                            UltimaSelecao = Selecao.Index;
                        }
                        // Verifica se a linha selecionada esta em condições de ser enviada...
                        pStatus = StatusNFe.Pronta;
                        pStatus = VerificaTipo(Selecao.Index);
                        if (pStatus == StatusNFe.NEnviada)
                        {
                            // A nota pode ser enviada!
                            pChave = "";
                            // Cells 4, 0 and 5 give the access key, the database code and the
                            // original XML path. The code names the NFe\<code> folder where every
                            // generated file for the note is kept.
                            pChave = Convert.ToString(listNota.Rows[Selecao.Index].Cells[4].Value);
                            pNota = "";
                            pNota = Convert.ToString(listNota.Rows[Selecao.Index].Cells[0].Value);
                            pAssinado = "";
                            // Arquivo XML
                            pAssinado = Convert.ToString(listNota.Rows[Selecao.Index].Cells[5].Value);
                            rTransmite = "";
                            Mensagem.Publicar(" ");
                            Mensagem.Publicar("Enviando NFe n. " + pNota);
                            try
                            {
                                rTransmite = Enviar(pChave, pNota, pAssinado);
                            }
                            catch (Exception p)
                            {
                                Mensagem.Publicar("Erro ao executar o envio da NF-e " + p.Message + " em " + p.StackTrace);
                            }
                            Mensagem.Publicar(rTransmite);
                        }

                    }
                    catch (Exception p)
                    {
                        Mensagem.Publicar("Erro fase 1: " + p.Message);
                    }
                }

                // Reloading after the loop rebinds the grid. Doing it inside the loop would
                // replace the rows that SelectedRows is being walked over.
                Lista(false);// FALSE o comando indica que deve listar todas as notas do periodo selecionado sem fazer nenhum filtro por nota ja enviada
            }
            catch (Exception p)
            {
                MessageBox.Show("Erro fase 2: " + p.Message);
            }

            cmdEnvia.Enabled = true;
        }

        /// <summary>
        /// Envia um arquivo de NFe referente a nota fiscal eletrônica e consolidando a transmissão no arquivo XML.
        /// </summary>
        /// <param name="nChave">Chave de acesso da NFe, para salvar o arquivo XML</param>
        /// <param name="nNota">Código da NFe no Banco de dados para localizar o arquivo XML original.</param>
        /// <param name="arqXMLoriginal">Nome do arquivo XML original.</param>
        /// <returns></returns>
        private string Enviar(string nChave, string nNota, string arqXMLoriginal)
        {
            // Declaração
            string sResultado = "";
            // Steps: sign the original into -ass-nfe.xml, add the QR code for codes starting with
            // 65, validate against the NFe schema, build and validate the lot, send it, save the
            // response to -rec.xml, and on cStat 103 store the receipt. A failing step returns the
            // accumulated message text instead of throwing. NFe_stAssinado and NFe_stValidado are
            // set as their steps pass and are not rolled back if a later step fails.
            string arqAssinado = "";
            string arqLote = "";
            string arqRetorno = "";
            string sMsg = "";
            string sAtualiza = "";

            try
            {
                // Preparando nomes de arquivos..
                arqAssinado = "";
                // The files share the folder NFe\<code> and the key as prefix, and each suffix
                // marks a stage: -ass-nfe is the signed note, -cab-env-lot the lot, -rec the send
                // response. The folder is not created here.
                arqAssinado = Application.StartupPath + "\\NFe\\" + nNota + "\\" + nChave + "-ass-nfe.xml";
                arqLote = "";
                arqLote = Application.StartupPath + "\\NFe\\" + nNota + "\\" + nChave + "-cab-env-lot.xml";
                arqRetorno = "";
                arqRetorno = Application.StartupPath + "\\NFe\\" + nNota + "\\" + nChave + "-rec.xml";

                // Verifica se existe o arquivo XML da NFe!
                if (!System.IO.File.Exists(arqXMLoriginal))
                {
                    // arquivo não encontrado
                    sResultado = sResultado + "Arquivo da NFe não foi encontrado!" + Environment.NewLine;
                    // A missing original returns before anything is written or flagged.
                    return sResultado;
                }

                // carrega NFe para ser assinada..
                XmlDocument pDoc = new XmlDocument();
                pDoc.Load(arqXMLoriginal);

                // Assinatura do XML
                if (System.IO.File.Exists(arqAssinado)) System.IO.File.Delete(arqAssinado);

                // An older signed file is deleted first. The reference points at the element whose
                // Id is 'NFe' plus the key, so nChave must match that Id in the XML, or
                // ComputeSignature throws. The enveloped transform excludes the Signature element
                // from its own digest, and C14N fixes the byte form that is hashed.
                Reference pRef = new Reference();
                pRef.Uri = "#NFe" + nChave;
                pRef.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                pRef.AddTransform(new XmlDsigC14NTransform());
                // Assinatura da NF-e: RSA-SHA1 com resumo SHA1 (o padrão do framework atual é SHA256)
                pRef.DigestMethod = SignedXml.XmlDsigSHA1Url;

                SignedXml pXml = new SignedXml(pDoc);
                // The certificate's private key signs. With RSA-SHA1 on SignedInfo and the SHA1
                // digest on the reference, both hashing steps use SHA1.
                pXml.SigningKey = oCertificado.PrivateKey;
                pXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
                pXml.AddReference(pRef);
                pXml.ComputeSignature();

                // KeyInfo embeds the certificate itself, so the receiver can verify the signature
                // from the document alone.
                KeyInfo pKeyInfo = new KeyInfo();
                pKeyInfo.AddClause(new KeyInfoX509Data(oCertificado));
                pXml.KeyInfo = pKeyInfo;

                XmlElement pSignature = pXml.GetXml();
                // The Signature element is imported into the note and appended as the root's last
                // child, after infNFe.
                pDoc.DocumentElement.AppendChild(pDoc.ImportNode(pSignature, true));

                // salva arquivo assinado..
                XmlTextWriter txtWriter = new XmlTextWriter(arqAssinado, new System.Text.UTF8Encoding(false));
                // UTF8Encoding(false) writes no byte order mark, and XmlTextWriter's default
                // formatting adds no indentation, so the signed content is written without
                // reformatting.
                pDoc.WriteTo(txtWriter);
                txtWriter.Close();

                DadosAccess pAccessDados = new DadosAccess();
                pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                // Marks the note as signed. The Exec_SQL result is stored but not checked at this
                // step.
                pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET NFe_stAssinado = true WHERE (Faturamento_NotaFiscal.Código = " + nNota + ");";
                sAtualiza = "";
                sAtualiza = pAccessDados.Exec_SQL();

                // Se Nota for NFCe!
                try
                {
                    // Codes starting with 65 get the QR code block. It reads back the signed file,
                    // so the DigestValue it uses comes from the signature computed just above.
                    if (nNota.StartsWith("65"))
                    {

                        #region QRCODE

                        string sQRCode = "";
                        string chNFe = nChave;
                        string nVersao = "100";
                        string tpAmb = "";
                        string cDest = "";
                        string dhEmi = "";
                        string vNF = "";
                        string vICMS = "";
                        string digVal = "";

                        string dhEmiHex = "";
                        string digValHex = "";
                        string cIdToken = "000001";
                        string CSC = "";

                        cIdToken = nfceIdCSC;
                        CSC = nfceCSC;
                        // Bad token settings only raise message boxes, and the QR code is still
                        // built with whatever values are present. In automatic mode these modal
                        // boxes halt the tick until someone closes them.
                        if(cIdToken.Length!=6)
                            MessageBox.Show("ID do CSC não configurado!");
                        if(CSC.Length<5)
                            MessageBox.Show("CSC não configurado!");

                        // Obtem informações do arquivo XML!
                        XmlDocument xDoc = new XmlDocument();
                        xDoc.Load(arqAssinado);

                        // GetElementsByTagName matches by name anywhere in the document, so
                        // 'Reference' finds the signature's element. Each block reads only the
                        // first match; if a child element is missing, the indexer returns null,
                        // InnerText throws, and the catch below returns 'Erro ao gerar QrCode'.
                        XmlNodeList xNodeIde = xDoc.GetElementsByTagName("ide");
                        if (xNodeIde.Count > 0)
                        {
                            tpAmb = xNodeIde[0]["tpAmb"].InnerText;
                            dhEmi = xNodeIde[0]["dhEmi"].InnerText;
                        }

                        XmlNodeList xNodeDest = xDoc.GetElementsByTagName("dest");
                        if (xNodeDest.Count > 0)
                        {
                            // cDest is whatever element comes first inside dest. It is added to
                            // the parameters only when longer than four characters.
                            cDest = xNodeDest[0].FirstChild.InnerText;
                        }

                        XmlNodeList xNodetot = xDoc.GetElementsByTagName("ICMSTot");
                        if (xNodetot.Count > 0)
                        {
                            vNF = xNodetot[0]["vNF"].InnerText;
                            vICMS = xNodetot[0]["vICMS"].InnerText;
                        }

                        XmlNodeList xNodedigVal = xDoc.GetElementsByTagName("Reference");
                        if (xNodedigVal.Count > 0)
                        {
                            digVal = xNodedigVal[0]["DigestValue"].InnerText;
                        }

                        // --------------------------
                        // endereço do orgão
                        sQRCode = QrCodeUrl(nChave, tpAmb);
                        // Conversão Hexadecimal
                        dhEmiHex = StrToHex(dhEmi);
                        digValHex = StrToHex(digVal);
                        //
                        // montando parametros
                        //
                        string CamposQR = "";
                        // Parameter string in a fixed order, for example
                        // chNFe=<key>&nVersao=100&tpAmb=2[&cDest=...]&dhEmi=<hex>&vNF=<total>&vICMS=<icms>&digVal=<hex>&cIdToken=<id>.
                        // Values are inserted as read from the XML, without URL encoding.
                        CamposQR = "chNFe=" + chNFe + "&nVersao=" + nVersao + "&tpAmb=" + tpAmb;
                        if (cDest.Length > 4)
                        {
                            CamposQR = CamposQR + "&cDest=" + cDest;
                        }
                        CamposQR = CamposQR + "&dhEmi=" + dhEmiHex + "&vNF=" + vNF + "&vICMS=" + vICMS + "&digVal=" + digValHex + "&cIdToken=" + cIdToken;

                        //
                        // gerando código cHashQRCode
                        //
                        string cHashQRCode = "";
                        // The hash is the lowercase hex SHA-1 of the parameter string followed
                        // directly by the secret, with no separator. The secret itself is not part
                        // of the URL.
                        cHashQRCode = SHA1HashStringForUTF8String(CamposQR + CSC);

                        // gravando DATA SEFAZ
                        string strDATASEFAZ = "";
                        // The QR content is the base URL from QrCodeUrl, then '?', the parameters
                        // and the hash. If QrCodeUrl has no entry for the state, the content
                        // starts with '?'.
                        strDATASEFAZ = sQRCode + "?" + CamposQR + "&cHashQRCode=" + cHashQRCode;

                        // gravando no XML o nó de QRCODE
                        XmlDocument xQrDoc = new XmlDocument();
                        xQrDoc.Load(arqAssinado);

                        // infNFeSupl and qrCode are created in the root's namespace and inserted
                        // right after the root's first child (infNFe), before Signature. The
                        // signature reference covers only the element with the NFe Id, so this
                        // sibling does not change its digest.
                        XmlElement qrCodeElem = xQrDoc.CreateElement("infNFeSupl", xQrDoc.DocumentElement.NamespaceURI);
                        XmlElement qrCodeNod = xQrDoc.CreateElement("qrCode", xQrDoc.DocumentElement.NamespaceURI);
                        qrCodeElem.AppendChild(qrCodeNod);
                        // A CDATA section keeps the '&' separators literal in the file instead of
                        // escaping them as entities.
                        XmlNode rNode = xQrDoc.CreateNode(System.Xml.XmlNodeType.CDATA, "qrCode", null);
                        rNode.InnerText = strDATASEFAZ;
                        qrCodeNod.AppendChild(rNode);

                        XmlNode RaizNFe = xQrDoc.DocumentElement;
                        // Insere o novo elemento após o primeiro filho (infNFe).
                        RaizNFe.InsertAfter(qrCodeElem, RaizNFe.FirstChild);

                        // The signed file is replaced by the version that has the QR element, and
                        // the later steps use this file.
                        if (System.IO.File.Exists(arqAssinado)) System.IO.File.Delete(arqAssinado);
                        // grava o novo arquivo NFC-e
                        XmlTextWriter txtQrWriter = new XmlTextWriter(arqAssinado, new System.Text.UTF8Encoding(false));
                        xQrDoc.WriteTo(txtQrWriter);
                        txtQrWriter.Close();

                        string nQRCode = "";
                        try
                        {

                            // The QR image and the database update are best effort: a failure in
                            // either is swallowed and sending goes on. When the first update does
                            // not return OK, it is run twice more, and only the last result is
                            // kept.
                            nQRCode = gerarQRCode(nNota, nChave, strDATASEFAZ);
                            DadosAccess pQRAccess = new DadosAccess();
                            pQRAccess.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                            pQRAccess.strSelecao = "UPDATE Faturamento_NotaFiscal SET NFC_QRcode='" + nQRCode + "', ConteudoQrCode='" + strDATASEFAZ + "' WHERE (Faturamento_NotaFiscal.Código = " + nNota + ");";
                            sAtualiza = pQRAccess.Exec_SQL();
                            if (sAtualiza != "OK")
                            {
                                sAtualiza = pQRAccess.Exec_SQL();
                                sAtualiza = pQRAccess.Exec_SQL();
                            }
                        }
                        catch { }

                        #endregion QRCODE

                    }
                }
                catch (Exception e)
                {
                    sResultado = sResultado + "Erro ao gerar QrCode : " + e.Message + Environment.NewLine;
                    return sResultado;
                }

                if (!System.IO.File.Exists(arqAssinado))
                {
                    // The signed file is checked again here, because the QR step deleted and
                    // rewrote it.
                    sResultado = sResultado + "Arquivo da NFe assinado não foi encontrado!" + Environment.NewLine + "Assine antes de validar!" + Environment.NewLine;
                    return sResultado;
                }

                // Valida pelo XSD
                Validacao VerificaXSD = new Validacao();
                // Any non-empty result from validaXML, whether error text or 'NotFound', stops the
                // send and is returned as the message. The file stays signed but not flagged as
                // validated.
                string strValidacao = VerificaXSD.validaXML(arqAssinado, Application.StartupPath + "\\xsd3\\nfe_v3.10.xsd");
                if (strValidacao != string.Empty) { sResultado = sResultado + strValidacao + Environment.NewLine; return sResultado; }
                if (strValidacao == "NotFound") { sResultado = sResultado + "Arquivo não encontrado!" + Environment.NewLine; return sResultado; }

                // Marca como validado!
                pAccessDados = new DadosAccess();
                pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                // The validated flag is set only after the schema check passes. Nothing else in
                // this class reads it; the stage comes from the enviado, autorizado and cancelado
                // flags.
                pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET NFe_stValidado = true WHERE (Faturamento_NotaFiscal.Código = " + nNota + ");";
                sAtualiza = "";
                sAtualiza = pAccessDados.Exec_SQL();

                // Acabou toda a varredura, agora carrega o arquivo e faz transmissão
                if (System.IO.File.Exists(arqLote)) System.IO.File.Delete(arqLote);

                // Varrer o arquivo Gera_Lote e cria o lote...
                XmlDocument pCabLote = new XmlDocument();
                // Lote.EnvelopaNFe builds the lot from the signed file and returns its path;
                // whether that path exists is the success check.
                arqLote = Lote.EnvelopaNFe(arqAssinado, nNota, nChave);
                if (System.IO.File.Exists(arqLote))
                {
                    // Lote criado
                    pCabLote.Load(arqLote);
                }
                else
                {
                    // erro ao gerar lote!
                    sResultado = sResultado + "Não foi possivel localizar o arquivo de Lote de NFe!" + Environment.NewLine;
                    return sResultado;
                }

                // Valida lote...
                Validacao VerificaXSDlote = new Validacao();
                // The lot gets its own schema check against the lot schema before anything goes
                // over the network.
                string strValidacaoLote = VerificaXSDlote.validaXML(arqLote, Application.StartupPath + "\\xsd3\\enviNFe_v3.10.xsd");
                if (strValidacaoLote != string.Empty) { sResultado = sResultado + strValidacaoLote + Environment.NewLine; return sResultado; }
                if (strValidacaoLote == "NotFound") { sResultado = sResultado + "Arquivo não encontrado!" + Environment.NewLine; return sResultado; }

                // Envio do arquivo
                if (nNota.StartsWith("55"))
                {
                    // Codes starting with 55 go through Servidor, and any other code through
                    // ServidorC. ServidorC exceptions turn into a returned message, while Servidor
                    // exceptions propagate to the method's outer catch.
                    sMsg = Servidor.Recepcao(arqLote); // Envio do arquivo para NFe!
                }
                else
                {
                    try
                    {
                        sMsg = ServidorC.Recepcao(arqLote); // Envio do arquivo para NFC-e!
                    }
                    catch (Exception ex)
                    {
                        sResultado = sResultado + "Erro no Envio: " + ex.Message + Environment.NewLine;
                        return sResultado;
                    }
                    if (sResultado.Contains("Erro no Envio: "))
                        System.Threading.Thread.Sleep(3000);
                }


                // An empty answer returns before -rec.xml is written, so an older response file
                // from a previous attempt stays on disk.
                if (sMsg.Length == 0)
                {
                    sResultado = sResultado + "Não foi possivel obter a resposta! (retorno em branco)" + Environment.NewLine;
                    return sResultado;
                }

                // carrega resultados...
                System.IO.StreamWriter SW2 = System.IO.File.CreateText(arqRetorno);
                // The answer is written to -rec.xml, overwriting any previous one, and parsed from
                // that file by TRetEnviNFe.Load.
                try
                {
                    SW2.Write(sMsg);
                }
                catch { }
                finally
                {
                    SW2.Close();
                }

                TRetEnviNFe pEnvio = new TRetEnviNFe();
                if (System.IO.File.Exists(arqRetorno))
                {
                    pEnvio = TRetEnviNFe.Load(arqRetorno);
                }
                else
                {
                    sResultado = sResultado + "Não foi possivel localizar o arquivo de retorno!" + Environment.NewLine;
                    return sResultado;
                }

                // infRec?.nRec adds nothing to the message when the answer has no infRec. The 103
                // branch below reads infRec directly.
                sResultado = sResultado + (pEnvio.cStat + " " + pEnvio.xMotivo) + Environment.NewLine + "Entregue com o recibo n. " + pEnvio.infRec?.nRec + Environment.NewLine + Environment.NewLine;

                // On 103, the receipt number goes into NFe_AssinadoXML, which Lista exposes as
                // nRecibo (cell 6), and NFe_stEnviado is set, so VerificaTipo reports NConsulta
                // from then on. NFe_stTentoConsultar is cleared, and Consultar sets it again on
                // cStat 104.
                if (pEnvio.cStat == "103")
                {
                    // recibo entregue...
                    pAccessDados = new DadosAccess();
                    pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                    pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET NFe_AssinadoXML = '" + pEnvio.infRec.nRec + "', NFe_stEnviado = true, CHK_BLOQUEADO = true, NFe_stTentoConsultar = false WHERE (Faturamento_NotaFiscal.Código = " + nNota + ");";
                    sAtualiza = "";
                    sAtualiza = pAccessDados.Exec_SQL();
                    if (sAtualiza != "OK")
                    {
                        sResultado = sResultado + "Não foi possivel atualizar o n. de recibo no banco de dados!" + Environment.NewLine;
                    }
                }
            }
            catch (Exception ex)
            {
                // An unexpected failure anywhere in the steps becomes text with the stack trace;
                // database flags set by earlier steps stay set.
                sResultado = sResultado + "Ocorreu um erro no método Enviar: " + ex.Message + " em " + ex.StackTrace;
            }

            return sResultado;

        }// Enviar


        /// <summary>
        /// Método responsável por Gerar a Hash de um arquivo em C# usando o encoding UTF8.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static string SHA1HashStringForUTF8String(string s)
        {
            // The input's UTF-8 bytes are hashed with SHA-1 and returned as 40 lowercase hex
            // characters.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(s);

            var sha1 = System.Security.Cryptography.SHA1.Create();
            byte[] hashBytes = sha1.ComputeHash(bytes);

            return HexStringFromBytes(hashBytes);
        }
        /// <summary>
        /// Two lowercase hex digits per byte, zero-padded: byte 10 gives '0a' and byte 255 gives
        /// 'ff'.
        /// </summary>
        public static string HexStringFromBytes(byte[] bytes)
        {
            var sb = new StringBuilder();
            foreach (byte b in bytes)
            {
                var hex = b.ToString("x2");
                sb.Append(hex);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Converte um termo em formato RAW para formato Hexadecimal, muito utilizado pelo PHP.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string StrToHex(string input)
        {
            // Each character becomes its code value in uppercase hex, with no separators. Example:
            // '1A' gives '3141', and ':' gives '3A'.
            string valor = "";
            char[] cValor = input.ToCharArray();
            foreach (char singleChar in cValor)
            {
                int i = Convert.ToInt32(singleChar);
                string hex = String.Format("{0:X}", i);
                valor = valor + hex;
            }
            return valor;
        }
        /// <summary>
        /// Url da SEFAZ para consulta.
        /// </summary>
        /// <param name="nChave"></param>
        /// <param name="Amb"></param>
        /// <returns></returns>
        private string QrCodeUrl(string nChave, string Amb)
        {
            // The state is taken from the first two digits of the access key, not from iEstado.
            // tpAmb '1' uses the production table and any other value the test table. A state with
            // no case, or with an empty entry, yields empty text.
            string Cod = "";
            Cod = nChave.Substring(0, 2);

            string pQrCode = "";
            // Preenche
            if (Amb == "1")
            {
                //Producao
                switch (Cod)
                {
                    case "11": pQrCode = "http://www.nfce.sefin.ro.gov.br/consultanfce/consulta.jsp"; break;
                    case "12": pQrCode = "http://www.sefaznet.ac.gov.br/nfe"; break;
                    case "13": pQrCode = "http://sistemas.sefaz.am.gov.br/nfceweb/consultarNFCe.jsp"; break;
                    case "14": pQrCode = "https://www.sefaz.rr.gov.br/nfce/servlet/wp_consulta_nfce"; break;
                    case "15": pQrCode = "https://appnfc.sefa.pa.gov.br/portal-homologacao/view/consultas/nfce/nfceForm.seam"; break;
                    case "16": pQrCode = "http://www.sefaz.ap.gov.br/sate/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_1261&"; break;
                    case "17": pQrCode = ""; break;
                    case "21": pQrCode = "http://www.nfce.sefaz.ma.gov.br/portal/consultarNFCe.jsp"; break;
                    case "22": pQrCode = "http://webas.sefaz.pi.gov.br/nfceweb/consultarNFCe.jsf"; break;
                    case "23": pQrCode = ""; break;
                    case "24": pQrCode = "http://nfce.set.rn.gov.br/consultarNFCe.aspx"; break;
                    case "25": pQrCode = "https://www5.receita.pb.gov.br/atf/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_141&"; break;
                    case "26": pQrCode = ""; break;
                    case "27": pQrCode = ""; break;
                    case "28": pQrCode = "http://www.nfe.se.gov.br/portal/consultarNFCe.jsp"; break;
                    case "29": pQrCode = ""; break;
                    case "31": pQrCode = ""; break;
                    case "32": pQrCode = ""; break;
                    case "33": pQrCode = "http://www4.fazenda.rj.gov.br/consultaNFCe/QRCode"; break;
                    case "35": pQrCode = "https://www.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaQRCode.aspx"; break;
                    case "41": pQrCode = "http://www.dfeportal.fazenda.pr.gov.br/dfe-portal/rest/servico/consultaNFCe"; break;
                    case "42": pQrCode = ""; break;
                    case "43": pQrCode = "https://www.sefaz.rs.gov.br/NFCE/NFCE-COM.aspx"; break;
                    case "50": pQrCode = ""; break;
                    case "51": pQrCode = "http://www.sefaz.mt.gov.br/nfce/consultanfce"; break;
                    case "52": pQrCode = ""; break;
                    case "53": pQrCode = "http://dec.fazenda.df.gov.br/ConsultarNFCe.aspx"; break;
                }

            }
            else
            {
                // Homologação
                switch (Cod)
                {
                    case "11": pQrCode = "http://www.nfce.sefin.ro.gov.br/consultanfce/consulta.jsp"; break;
                    case "12": pQrCode = "http://hml.sefaznet.ac.gov.br/nfce"; break;
                    case "13": pQrCode = "http://homnfce.sefaz.am.gov.br/nfceweb/consultarNFCe.jsp"; break;
                    case "14": pQrCode = "https://www.sefaz.rr.gov.br/nfce/servlet/wp_consulta_nfce"; break;
                    case "15": pQrCode = "https://appnfc.sefa.pa.gov.br/portal-homologacao/view/consultas/nfce/nfceForm.seam"; break;
                    case "16": pQrCode = "http://www.sefaz.ap.gov.br/sate/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_1261&"; break;
                    case "17": pQrCode = ""; break;
                    case "21": pQrCode = "http://www.hom.nfce.sefaz.ma.gov.br/portal/consultarNFCe.jsp"; break;
                    case "22": pQrCode = "http://webas.sefaz.pi.gov.br/nfceweb/consultarNFCe.jsf"; break;
                    case "23": pQrCode = ""; break;
                    case "24": pQrCode = "http://nfce.set.rn.gov.br/consultarNFCe.aspx"; break;
                    case "25": pQrCode = "https://www5.receita.pb.gov.br/atf/seg/SEGf_AcessarFuncao.jsp?cdFuncao=FIS_141&"; break;
                    case "26": pQrCode = ""; break;
                    case "27": pQrCode = ""; break;
                    case "28": pQrCode = "http://www.hom.nfe.se.gov.br/portal/consultarNFCe.jsp"; break;
                    case "29": pQrCode = ""; break;
                    case "31": pQrCode = ""; break;
                    case "32": pQrCode = ""; break;
                    case "33": pQrCode = "http://www4.fazenda.rj.gov.br/consultaNFCe/QRCode"; break;
                    case "35": pQrCode = "https://www.homologacao.nfce.fazenda.sp.gov.br/NFCeConsultaPublica/Paginas/ConsultaQRCode.aspx"; break;
                    case "41": pQrCode = "http://www.dfeportal.fazenda.pr.gov.br/dfe-portal/rest/servico/consultaNFCe"; break;
                    case "42": pQrCode = ""; break;
                    case "43": pQrCode = "https://www.sefaz.rs.gov.br/NFCE/NFCE-COM.aspx"; break;
                    case "50": pQrCode = ""; break;
                    case "51": pQrCode = "http://homologacao.sefaz.mt.gov.br/nfce/consultanfce"; break;
                    case "52": pQrCode = ""; break;
                    case "53": pQrCode = "http://dec.fazenda.df.gov.br/ConsultarNFCe.aspx"; break;
                }


            }

            return pQrCode;
        }

        #endregion

        #region Certificação

        /// <summary>
        /// Certificado A1
        /// </summary>
        /// <param name="Arq">Arquivo A1 do certificado.</param>
        /// <param name="Senha">Senha do certificado.</param>
        /// <returns></returns>
        private X509Certificate2 CertificadoA1(string Arq, string Senha)
        {
            // Loads a certificate file with its password. Any failure, such as a missing file or a
            // wrong password, returns null, which Menu_Load reports as certificate not found.
            X509Certificate2 oX509Cert = null;

            try
            {
                oX509Cert = new X509Certificate2(Arq, Senha);
            }
            catch { }

            return oX509Cert;
        }
        /// <summary>
        /// Certificado A3 / USB
        /// </summary>
        /// <param name="Tipo">Tipo do provedor</param>
        /// <param name="Provedor">Nome do provedor</param>
        /// <returns></returns>
        private X509Certificate2 CertificadoCSP(int Tipo, string Provedor)
        {
            // Opens the provider's default key container, exports its public modulus, and searches
            // the current user's personal store for a certificate with the same modulus. The loop
            // does not stop at a match, so the last match wins. PersistKeyInCsp true keeps the key
            // in the container when the RSA object is released. Any failure returns null.
            X509Certificate2 oX509Cert = null;
            try
            {
                CspParameters parms = new CspParameters(Tipo);
                parms.ProviderName = Provedor;
                parms.Flags = CspProviderFlags.UseDefaultKeyContainer;
                System.Security.Cryptography.RSACryptoServiceProvider x509key = new System.Security.Cryptography.RSACryptoServiceProvider(parms);
                x509key.PersistKeyInCsp = true;
                RSAParameters exportedKey = x509key.ExportParameters(false);

                // O certificado da chave do provedor fica no repositório do usuário
                X509Store oX509Store = new X509Store("My", StoreLocation.CurrentUser);
                oX509Store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 Cert in oX509Store.Certificates)
                {
                    try
                    {
                        // Moduli are compared as Base64 text. Certificates whose key is not RSA
                        // throw on the cast and are skipped.
                        if (Convert.ToBase64String(((RSA)Cert.PublicKey.Key).ExportParameters(false).Modulus) == Convert.ToBase64String(exportedKey.Modulus))
                            oX509Cert = Cert;
                    }
                    catch { }
                }
                oX509Store.Close();

            }
            catch { }
            return oX509Cert;
        }

        #endregion

        #region Consulta de retorno da nota
        /// <summary>
        /// Queries each selected row whose stage is NConsulta, using the receipt from cell 6; other
        /// rows are skipped. The button is disabled for the run, and the grid is reloaded once at
        /// the end so authorized rows show as ready.
        /// </summary>
        private void cmdConsulta_Click(object sender, System.EventArgs e)
        {
            Mensagem.Show();

            Mensagem.Publicar("===================================================================");
            Mensagem.Publicar("CONSULTANDO RETORNO DAS NF-E");
            Mensagem.Publicar("===================================================================");
            cmdConsulta.Enabled = false;
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                string pChave = "";
                string pNota = "";
                string pRecibo = "";

                // Tem alguma nota selecionada?
                if (listNota.SelectedRows.Count <= 0)
                {
                    Mensagem.Publicar("Não exitem notas selecionadas!");
                    cmdConsulta.Enabled = true;
                    return;
                }
                StatusNFe pStatus;
                string rConsulta;
                foreach (DataGridViewRow Selecao in listNota.SelectedRows)
                {
                    try
                    {
                        if (listNota.CurrentRow != null)
                        {
                            UltimaSelecao = Selecao.Index;
                        }

                        // Verifica se a linha selecionada esta em condições de ser Consultada...
                        pStatus = StatusNFe.Pronta;
                        pStatus = VerificaTipo(Selecao.Index);
                        if (pStatus == StatusNFe.NConsulta)
                        {
                            // Linha selecionada
                            if (listNota.CurrentRow != null)
                            {
                                UltimaSelecao = Selecao.Index;
                            }
                            // A nota pode ser Consultada!
                            pChave = "";
                            pChave = Convert.ToString(listNota.Rows[Selecao.Index].Cells[4].Value);
                            pNota = "";
                            pNota = Convert.ToString(listNota.Rows[Selecao.Index].Cells[0].Value);
                            pRecibo = "";
                            pRecibo = Convert.ToString(listNota.Rows[Selecao.Index].Cells[6].Value);
                            Mensagem.Publicar(" ");
                            Mensagem.Publicar("Consulta NFe n. " + pNota);
                            rConsulta = "";

                            try
                            {
                                rConsulta = Consultar(pChave, pNota, pRecibo);
                            }
                            catch (Exception p)
                            {
                                Mensagem.Publicar("Erro ao executar a Consulta da NF-e " + p.Message + " em " + p.StackTrace);
                            }
                            Mensagem.Publicar(rConsulta);
                        }

                    }
                    catch (Exception p)
                    {
                        Mensagem.Publicar("Erro na consulta: " + p.Message);
                    }

                }

                Lista(false);// FALSE o comando indica que deve listar todas as notas do periodo selecionado sem fazer nenhum filtro por nota ja enviada
            }
            catch (Exception p)
            {
                Mensagem.Publicar("Erro na consulta 2: " + p.Message);
            }

            cmdConsulta.Enabled = true;

        }

        /// <summary>
        /// Consulta de uma nota que foi enviada para a SEFAZ
        /// </summary>
        /// <param name="nChave"></param>
        /// <param name="nNota"></param>
        /// <param name="nRecibo"></param>
        /// <returns></returns>
        private string Consultar(string nChave, string nNota, string nRecibo)
        {
            // Builds consReciNFe with the current tpAmb and the receipt, sends it, saves the
            // answer to -pro-rec.xml, and records authorization. MontaNFeFim and the export take
            // protNFe from that same file later, so it must hold the authorizing answer when they
            // run.
            string sResultado = "";
            string sAtualiza = "";

            try
            {
                // Prepara pedido!
                string pArqPedido = "";
                pArqPedido = Application.StartupPath + "\\NFe\\" + nNota + "\\" + nChave + "-ped-rec.xml";
                if (System.IO.File.Exists(pArqPedido)) { System.IO.File.Delete(pArqPedido); }
                // cria o pedido de consulta
                string ped = "";
                // The receipt is inserted as given; an empty value produces an empty nRec element.
                ped = "<?xml version=\"1.0\" encoding=\"utf-8\"?><consReciNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"3.10\"><tpAmb>" + iAmbiente.ToString() + "</tpAmb><nRec>" + nRecibo + "</nRec></consReciNFe>";
                if (System.IO.File.Exists(pArqPedido)) System.IO.File.Delete(pArqPedido);
                System.IO.StreamWriter SW1 = System.IO.File.CreateText(pArqPedido);
                try
                {
                    SW1.Write(ped);
                }
                catch { }
                finally
                {
                    SW1.Close();
                }

                // Execução..
                string mRetorno = string.Empty;
                XmlDocument pLote = new XmlDocument();
                // If the request file was not written, pLote stays empty and its OuterXml, an
                // empty string, is still sent.
                if (System.IO.File.Exists(pArqPedido))
                {
                    pLote.Load(pArqPedido);
                }
                else
                {
                    Mensagem.Publicar("Não foi possivel gerar a consulta de lote!");
                }
                // Routing matches Enviar: codes starting with 55 use Servidor, all others use
                // ServidorC, whose exceptions turn into a returned message.
                if (nNota.StartsWith("55"))
                {
                    mRetorno = Servidor.Retorno(pLote.OuterXml); // Envio do pedido de retorno
                }
                else
                {
                    try
                    {
                        mRetorno = ServidorC.Retorno(pLote.OuterXml); // Envio do pedido de retorno
                    }
                    catch (Exception ex)
                    {
                        sResultado = sResultado + "Erro na Consulta: " + ex.Message + Environment.NewLine;
                        return sResultado;
                    }
                    if (sResultado.Contains("Erro na Consulta: "))
                        System.Threading.Thread.Sleep(3000);
                }

                // carrega resultados...
                string arqLoteRetorno = "";
                arqLoteRetorno = Application.StartupPath + "\\NFe\\" + nNota + "\\" + nChave + "-pro-rec.xml";
                if (System.IO.File.Exists(arqLoteRetorno))
                {
                    System.IO.File.Delete(arqLoteRetorno);
                }
                // -pro-rec.xml is overwritten by each answer, so a later 105 answer replaces an
                // earlier one.
                System.IO.StreamWriter SW2 = System.IO.File.CreateText(arqLoteRetorno);
                try
                {
                    SW2.Write(mRetorno);
                }
                catch { }
                finally
                {
                    SW2.Close();
                }

                TRetConsReciNFe pRetorno = new TRetConsReciNFe();
                if (System.IO.File.Exists(arqLoteRetorno))
                {
                    pRetorno = TRetConsReciNFe.Load(arqLoteRetorno);
                }
                else
                {
                    sResultado = sResultado + "Não foi localizado o retorno da SEFAZ!" + Environment.NewLine;
                }

                // Analizar o cStat
                if (pRetorno.cStat == "104")
                {
                    // Lote processado
                    try
                    {
                        // On 104, the note is marked as queried and blocked before the protocol
                        // status is examined, so a note rejected at protocol level is marked too.
                        DadosAccess pAccessDados = new DadosAccess();
                        pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                        pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET NFe_stTentoConsultar = true, CHK_BLOQUEADO = true WHERE (Faturamento_NotaFiscal.Código = " + nNota + ");";
                        sAtualiza = pAccessDados.Exec_SQL();
                    }
                    catch { }

                    // Only the first protNFe entry is examined. A 104 answer without protNFe
                    // throws here, and the outer catch returns the error text.
                    if (pRetorno.protNFe[0].infProt.cStat == "100")
                    {
                        // Autorizado
                        // Marca NFe como transmitida!
                        DadosAccess pAccessDados = new DadosAccess();
                        pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                        // Protocol, receipt date-time and digest are stored as text.
                        // NFe_stAutorizado together with a non-empty protocol is exactly what
                        // VerificaTipo needs to report Pronta.
                        pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET NFe_Protocolo = '" + pRetorno.protNFe[0].infProt.nProt + "', NFe_stAutorizado = true, NFe_dhRecibo = '" + pRetorno.protNFe[0].infProt.dhRecbto + "', NFe_DigVal = '" + pRetorno.protNFe[0].infProt.digVal + "', CHK_BLOQUEADO = true WHERE (Faturamento_NotaFiscal.Código = " + nNota + ");";
                        sAtualiza = pAccessDados.Exec_SQL();
                        if (sAtualiza != "OK")
                        {
                            sResultado = sResultado + "Não foi possivel atualizar o n. do protocolo no banco de dados!" + Environment.NewLine;
                        }
                        else
                        {
                            sResultado = sResultado + "AUTORIZADO! Protocolo: " + pRetorno.protNFe[0].infProt.nProt + Environment.NewLine + Environment.NewLine;
                        }
                    }
                    else
                    {
                        sResultado = sResultado + pRetorno.protNFe[0].infProt.cStat + ", " + pRetorno.protNFe[0].infProt.xMotivo + Environment.NewLine;
                    }
                }
                else if (pRetorno.cStat == "105")
                {
                    // Codes 105 and 106 change nothing in the database, so the row stays in
                    // NConsulta and can be queried again.
                    sResultado = sResultado + "105, Lote em processamento" + Environment.NewLine;
                }
                else if (pRetorno.cStat == "106")
                {
                    sResultado = sResultado + "106, Reenviar Lote não localizado" + Environment.NewLine;
                }
                else
                {
                    sResultado = sResultado + (pRetorno.cStat + " " + pRetorno.xMotivo) + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                sResultado = sResultado + "Ocorreu um erro no método Consultar: " + ex.Message + " em " + ex.StackTrace;
            }


            return sResultado;


        }// Consultar

        #endregion

        #region Status

        /// <summary>
        /// Manual status check through Servidor. It writes the request to NFe\statusPedido.xml and
        /// the answer to NFe\status.xml, then shows the status dialog, which is switched to active
        /// only on cStat 107.
        /// </summary>
        private void cmdStatus_Click(object sender, System.EventArgs e)
        {
            //Envia solicitação de status da SEFAZ

            Status pStatus = new Status();
            pStatus.Inativo();
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
            //
            // Monta XML Status
            //
            string pStatusXML = string.Empty;
            // consStatServ carries the current tpAmb and cUF. ConsultaStatusNFCe uses the same
            // file names and overwrites them.
            pStatusXML = "<consStatServ xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"3.10\"><tpAmb>" + iAmbiente + "</tpAmb><cUF>" + iEstado + "</cUF><xServ>STATUS</xServ></consStatServ>";

            // Salva o pedido
            try
            {
                if (System.IO.File.Exists(Application.StartupPath + "\\NFe\\statusPedido.xml")) System.IO.File.Delete(Application.StartupPath + "\\NFe\\statusPedido.xml");
                System.IO.StreamWriter SW = System.IO.File.CreateText(Application.StartupPath + "\\NFe\\statusPedido.xml");
                try
                {
                    SW.Write(pStatusXML);
                }
                catch { }
                SW.Close();
            }
            catch { }
            //
            // Enviando solicitação de status
            //
            string pRetorno = string.Empty;
            pRetorno = Servidor.Status(pStatusXML);
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
            // Salva o retorno
            if (System.IO.File.Exists(Application.StartupPath + "\\NFe\\status.xml")) System.IO.File.Delete(Application.StartupPath + "\\NFe\\status.xml");
            // The old status.xml is deleted before this check, so after an empty answer no stale
            // result remains on disk.
            if (pRetorno == "") //verifica retorno vazio
            {
                MessageBox.Show("Não foi possivel obter o retorno, verifique se está conectado a Internet!");
                pStatus.ShowDialog();
                return;
            }
            System.IO.StreamWriter SW2 = System.IO.File.CreateText(Application.StartupPath + "\\NFe\\status.xml");
            try
            {
                SW2.Write(pRetorno);
            }
            catch { }
            SW2.Close();

            TRetConsStatServ pTRet = new TRetConsStatServ();
            if (System.IO.File.Exists(Application.StartupPath + "\\NFe\\status.xml"))
            {
                pTRet = TRetConsStatServ.Load(Application.StartupPath + "\\NFe\\status.xml");
            }
            else
            {
                MessageBox.Show("Não foi possivel localizar o retorno!");
                pStatus.ShowDialog();
                return;
            }



            // 107 switches the dialog's indicator on, 108 and 109 show outage messages, and any
            // other code shows the code and reason. The dialog opens in each of these cases.
            if (pTRet.cStat == "109")
            {
                MessageBox.Show("109, Servidor-SEFAZ paralisado sem previsao.");
            }
            else if (pTRet.cStat == "108")
            {
                MessageBox.Show("108, Servidor-SEFAZ paralisado momentaneamente.");
            }
            else if (pTRet.cStat == "107")
            {
                pStatus.Ativo();
            }
            else
            {
                MessageBox.Show(pTRet.cStat + " " + pTRet.xMotivo);
            }

            pStatus.ShowDialog();

        }

        /// <summary>
        /// Same request as cmdStatus_Click, but through ServidorC and without messages. It returns
        /// true only when the answer's cStat is 107; an empty answer or any exception gives false.
        /// </summary>
        private bool ConsultaStatusNFCe()
        {
            bool Ativo = false;
            //Envia solicitação de status da SEFAZ
            
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                //
                // Monta XML Status
                //
                string pStatusXML = string.Empty;
                pStatusXML = "<consStatServ xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"3.10\"><tpAmb>" + iAmbiente + "</tpAmb><cUF>" + iEstado + "</cUF><xServ>STATUS</xServ></consStatServ>";
                // Salva o pedido
                try
                {
                    if (System.IO.File.Exists(Application.StartupPath + "\\NFe\\statusPedido.xml")) System.IO.File.Delete(Application.StartupPath + "\\NFe\\statusPedido.xml");
                    System.IO.StreamWriter SW = System.IO.File.CreateText(Application.StartupPath + "\\NFe\\statusPedido.xml");
                    try
                    {
                        SW.Write(pStatusXML);
                    }
                    catch { }
                    SW.Close();
                }
                catch { }

                //
                // Enviando solicitação de status
                //
                string pRetorno = string.Empty;
                pRetorno = ServidorC.Status(pStatusXML);
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;
                //
                // Salva o retorno
                //
                if (System.IO.File.Exists(Application.StartupPath + "\\NFe\\status.xml")) System.IO.File.Delete(Application.StartupPath + "\\NFe\\status.xml");

                if (pRetorno == "") //verifica retorno vazio
                {
                    return false;
                }

                System.IO.StreamWriter SW2 = System.IO.File.CreateText(Application.StartupPath + "\\NFe\\status.xml");
                try
                {
                    SW2.Write(pRetorno);
                }
                catch { }
                SW2.Close();

                TRetConsStatServ pTRet = new TRetConsStatServ();
                if (System.IO.File.Exists(Application.StartupPath + "\\NFe\\status.xml"))
                {
                    pTRet = TRetConsStatServ.Load(Application.StartupPath + "\\NFe\\status.xml");
                }

                if (pTRet.cStat == "107")
                {
                    Ativo = true;
                }
            }
            catch { }

            return Ativo;
        }

        #endregion

        #region Seleciona Certificado

        /// <summary>
        /// Recupera certificado do repositório do usuário
        /// </summary>
        /// <param name="sCertificadoSubject"></param>
        /// <returns></returns>
        public X509Certificate2 obterCertificadoRepositorio(string sCertificadoSubject)
        {
            // Returns the first certificate in the current user's personal store whose Subject
            // equals the text exactly, or null when none matches. With OpenExistingOnly, Open
            // throws if the store does not exist; finally still closes the store, and the
            // exception reaches Menu_Load's catch.
            X509Certificate2 oX509Cert = null;
            X509Store oX509Store = new X509Store("My", StoreLocation.CurrentUser);
            try
            {
                oX509Store.Open(OpenFlags.OpenExistingOnly);
                X509Certificate2Collection CertCol = oX509Store.Certificates;
                X509Certificate2 Cert;
                X509Certificate2Enumerator CertEnum = CertCol.GetEnumerator();

                while (CertEnum.MoveNext())
                {
                    Cert = CertEnum.Current;
                    if (Cert.Subject == sCertificadoSubject)
                    {
                        oX509Cert = Cert;
                        break;
                    }
                }
            }
            finally
            {
                oX509Store.Close();
            }
            return oX509Cert;
        }

        #endregion

        #region Carto de correção

        /// <summary>
        /// Requires exactly one selected row. The note code is passed only when the row is Pronta
        /// or Cancelada; otherwise CCe_Consulta opens with an empty code.
        /// </summary>
        private void cmdEvento_Click(object sender, System.EventArgs e)
        {
            if (listNota.SelectedRows.Count <= 0)
            {
                MessageBox.Show("Não exitem notas selecionadas!");
                return;
            }
            else if (listNota.SelectedRows.Count > 1)
            {
                MessageBox.Show("Selecione apenas uma nota que deseja fazer a carta de correção!");
                return;
            }

            string pNota = "";
            StatusNFe ver = StatusNFe.NEnviada;
            ver = VerificaTipo(listNota.SelectedRows[0].Index);
            if(ver==StatusNFe.Pronta || ver==StatusNFe.Cancelada)
            {
                pNota = "";
                pNota = Convert.ToString(listNota.Rows[listNota.SelectedRows[0].Index].Cells[0].Value);
            }
            // The event screen receives environment, state, certificate and Servidor's server
            // setting.
            CCe_Consulta pEnvCCe = new CCe_Consulta(pNota);
            pEnvCCe.iAmbiente = iAmbiente;
            pEnvCCe.iEstado = iEstado;
            pEnvCCe.oCertificado = oCertificado;
            pEnvCCe.sEstado = sEstado;
            pEnvCCe.nServidor = Servidor.Servidor;
            pEnvCCe.ShowDialog();

        }

        #endregion

        #region Emitir

        /// <summary>
        /// Asks whether to e-mail, clears chkEmitir everywhere, then for each selected authorized
        /// or cancelled note sets NFe_stDanfe and chkEmitir and e-mails it if confirmed. After that
        /// it closes any earlier external viewer and opens either the external viewer (old mode) or
        /// the internal one. Other stages are skipped without a message.
        /// </summary>
        private void cmdEmitir_Click(object sender, System.EventArgs e)
        {
            // envio de e-mail

            bool pEnvio = true;
            if (MessageBox.Show("Deseja enviar o arquivo XML da NFe e o DANFE em PDF para o e-mail dos clientes agora?", "Deseja enviar E-mail?", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                pEnvio = false;
            }

            try
            {
                // Seta envio de e-mail como FALSO para apagar todos do banco de dados!
                DadosAccess pAccessDados = new DadosAccess();
                // chkEmitir is cleared on every note in the table before the selection is checked,
                // so even an empty selection clears it. The loop then sets it only for the notes
                // handled in this run.
                pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET Faturamento_NotaFiscal.chkEmitir = False;";
                pAccessDados.Exec_SQL();

                // Tem alguma nota selecionada?
                if (listNota.SelectedRows.Count <= 0)
                {
                    MessageBox.Show("Não exitem notas selecionadas!");
                    return; // Sai do Método
                }

                // Executa emissão..
                string pNota = "";
                StatusNFe pStatus;
                Link pLink;

                // Linha selecionada
                foreach (DataGridViewRow Selecao in listNota.SelectedRows)
                {
                    try
                    {
                        // Verifica se a linha selecionada esta em condições de ser enviada...
                        pStatus = StatusNFe.NEnviada;
                        pStatus = VerificaTipo(Selecao.Index);
                        // Only authorized or cancelled notes are printed and e-mailed; each gets
                        // NFe_stDanfe and chkEmitir set before its e-mail is sent.
                        if (pStatus == StatusNFe.Pronta || pStatus == StatusNFe.Cancelada)
                        {
                            if (listNota.CurrentRow != null)
                            {
                                UltimaSelecao = Selecao.Index;
                            }
                            // A nota pode ser enviada!
                            pNota = "";
                            pNota = Convert.ToString(listNota.Rows[Selecao.Index].Cells[0].Value);

                            try
                            {
                                pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET NFe_stDanfe = true, chkEmitir = true WHERE (Faturamento_NotaFiscal.Código = " + pNota + ");";
                                pAccessDados.Exec_SQL();
                            }
                            catch { }

                            // Envio de e-mail
                            try
                            {
                                if (pEnvio)
                                {
                                    // EnviaEmail catches its own errors. The Link dialog appears
                                    // here only when something still throws out of it.
                                    EnviaEmail(Selecao.Index);
                                }
                            }
                            catch 
                            { 
                                // erro ao enviar e-mail
                                pLink = new Link();
                                pLink.ShowDialog();
                            }

                        }

                    }
                    catch { }

                }

                try
                {
                    // Kills the viewer started by an earlier click. On the first click eDanfe is
                    // null and the exception is swallowed.
                    eDanfe.Kill();
                }
                catch { }

                VisualizacaoNFe oDanfe;
                try
                {
                    // Old mode starts eDanfe.exe from the application folder and keeps the process
                    // handle; otherwise the internal viewer opens modally with an empty note code.
                    if (chkAntigo.Checked)
                    {
                        eDanfe = System.Diagnostics.Process.Start(Application.StartupPath + "\\eDanfe.exe");
                    }
                    else
                    {
                        oDanfe = new VisualizacaoNFe();
                        oDanfe.CarregaDanfe("");
                        oDanfe.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Erro ao abrir DANFE" + Environment.NewLine + "Erro: " + ex.Message);
                    pLink = new Link();
                    pLink.ShowDialog();
                }

            }
            catch { }
        }

        private void cmdDPEC_Click(object sender, System.EventArgs e)
        {

        }

        #endregion

        #region Lista

        /// <summary>
        /// Enables only the actions valid for the current row's stage: send for NEnviada, query for
        /// NConsulta, and print and event for Pronta and Cancelada. With several rows selected, the
        /// buttons follow the row last entered; the handlers recheck each row's stage themselves.
        /// </summary>
        private void listNota_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            StatusNFe pStatus = StatusNFe.NEnviada;
            pStatus = VerificaTipo(listNota.CurrentRow.Index);
            // Esconde botoes..
            try
            {
                cmdEnvia.Enabled = false;
                cmdConsulta.Enabled = false;
                cmdEmitir.Enabled = false;
                cmdEvento.Enabled = false;

                if (pStatus == StatusNFe.NEnviada)
                {
                    cmdEnvia.Enabled = true;
                    cmdConsulta.Enabled = false;
                    cmdEmitir.Enabled = false;
                    cmdEvento.Enabled = false;
                }
                if (pStatus == StatusNFe.NConsulta)
                {
                    cmdEnvia.Enabled = false;
                    cmdConsulta.Enabled = true;
                    cmdEmitir.Enabled = false;
                    cmdEvento.Enabled = false;
                }
                if (pStatus == StatusNFe.Pronta)
                {
                    cmdEnvia.Enabled = false;
                    cmdConsulta.Enabled = false;
                    cmdEmitir.Enabled = true;
                    cmdEvento.Enabled = true;
                }
                if (pStatus == StatusNFe.Cancelada)
                {
                    cmdEnvia.Enabled = false;
                    cmdConsulta.Enabled = false;
                    cmdEvento.Enabled = true;
                    cmdEmitir.Enabled = true;
                }

            }
            catch
            {
            }
        }

        private void listNota_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        #endregion

        #region Envio de e-mail

        /// <summary>
        /// E-mails one note. It reads SMTP settings, builds the procNFe file through MontaNFeFim,
        /// renders a PDF DANFE next to it, and sends both attachments to the client's addresses
        /// with a blind copy to a fixed address. Each failure is written to the log instead of
        /// thrown, so a batch in cmdEmitir_Click goes on to the next note.
        /// </summary>
        private void EnviaEmail(int Registro)
        {
            string pServidor = "";
            string pEmailRemetente = "";
            string pSenha = "";
            int pPorta = 0;

            string pRazao = "";
            string pNota = "";
            string pChave = "";
            string pProtocolo = "";
            string pAnexo = "";
            string pPDFAnexo = "";

            int pSSL = 0;

            Mensagem.Show();

            DadosAccess pAccessDados;

            try
            {
                #region Parte 1 - Preparação

                //*********************************************************************************************
                // Parte 1 - Preparação
                //*********************************************************************************************

                //**************************
                // Dados do remetente SMTP
                //**************************

                // Servidor SMTP
                pAccessDados = new DadosAccess();
                pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                // SMTP host, port, sender, password and SSL flag come from config rows 17, 18, 19,
                // 20 and 32. A failure in one read leaves it and the later ones at their initial
                // values and writes a single log line.
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=17)) ORDER BY CD_CONFIG_DEFINE.RESULTADO;";
                pServidor = pAccessDados.Exec_MAX_String();

                // Porta SMTP
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=18)) ORDER BY CD_CONFIG_DEFINE.RESULTADO;";
                pPorta = (int)pAccessDados.Exec_MAX();

                // E-mail remetente
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=19)) ORDER BY CD_CONFIG_DEFINE.RESULTADO;";
                pEmailRemetente = pAccessDados.Exec_MAX_String();

                // Senha
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=20)) ORDER BY CD_CONFIG_DEFINE.RESULTADO;";
                pSenha = pAccessDados.Exec_MAX_String();

                // SSL
                pAccessDados.strSelecao = "SELECT CD_CONFIG_DEFINE.RESULTADO FROM CD_CONFIG_DEFINE WHERE (((CD_CONFIG_DEFINE.CAMPO)=32)) ORDER BY CD_CONFIG_DEFINE.RESULTADO;";
                pSSL = (int)pAccessDados.Exec_MAX();

                #endregion
            }
            catch
            {
                Mensagem.Publicar("Erro ao obter informações da conta");
            }

            try
            {
                // Missing or too-short settings fall back to fixed defaults; a port below 2
                // becomes 587. An SSL flag that is not a single character, such as 10 or -1,
                // becomes 0.
                if (pServidor.Length < 3) pServidor = "smtp.nfe-empresa.example";
                if (pEmailRemetente.Length < 3) pEmailRemetente = "nfe@nfe-empresa.example";
                if (pSenha.Length < 2) pSenha = "SMTP_PASSWORD";
                if (pPorta < 2) pPorta = 587;
                if (!(pSSL.ToString().Length == 1)) pSSL = 0;
            }
            catch
            {
                Mensagem.Publicar("Erro nos dados da conta");
            }

            // Zera campo vivualização!
            try
            {
                // The clipboard is cleared here and later holds the destination addresses of the
                // note being sent.
                Clipboard.SetText("");
            }
            catch { }

            try
            {
                //**************************
                // Dados NFe
                //**************************

                try
                {
                    // Razão social
                    pAccessDados = new DadosAccess();
                    pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                    pAccessDados.strSelecao = "SELECT Cd_Empresa.RazaoSocial FROM Cd_Empresa;";
                    pRazao = pAccessDados.Exec_MAX_String();

                    // Nota
                    pNota = Convert.ToString(listNota.Rows[Registro].Cells[0].Value);

                    // Chave da NFe
                    pChave = Convert.ToString(listNota.Rows[Registro].Cells[4].Value);

                    // Protocolo da NFe
                    pProtocolo = Convert.ToString(listNota.Rows[Registro].Cells[12].Value);
                }
                catch
                {
                    Mensagem.Publicar("Erro ao obter dados da NFe");
                }

                //---------------------------------
                Mensagem.Publicar("Enviando e-mail da NFe " + pNota + ":");

                string arqProcNFe = "";
                // If the signed file or the query answer is missing, the returned path does not
                // exist, and the note is skipped with a log line.
                arqProcNFe = MontaNFeFim(Registro);

                if (System.IO.File.Exists(arqProcNFe))
                {

                    pAnexo = arqProcNFe;

                    //************************************
                    // Dados do cliente
                    //************************************

                    pAccessDados = new DadosAccess();
                    pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                    // The client's EMAIL column is looked up through the note's Cliente. When it
                    // is empty, a fixed fallback address is used, so a note is never left without
                    // a recipient.
                    pAccessDados.strSelecao = "SELECT Cad_Cliente.EMAIL FROM Cad_Cliente INNER JOIN Faturamento_NotaFiscal ON Cad_Cliente.Código = Faturamento_NotaFiscal.Cliente WHERE (((Faturamento_NotaFiscal.Código)=" + pNota + "));";
                    string pEmailDestinoBase = "";
                    pEmailDestinoBase = pAccessDados.Exec_MAX_String();
                    if (pEmailDestinoBase.Length == 0)
                    {
                        pEmailDestinoBase = "backup@nfe-empresa.example";
                    }


                    if (pEmailDestinoBase.Length > 0)
                    {
                        // The PDF is placed next to the procNFe file, with the same name and a
                        // .pdf extension. A rendering failure is logged, and the e-mail then goes
                        // with the XML only.
                        pPDFAnexo = arqProcNFe.Replace(".xml", ".pdf");

                        VisualizacaoNFe Danfe;
                        try
                        {
                            Danfe = new VisualizacaoNFe();
                            Danfe.CarregaDanfe(pNota);
                            Danfe.PDF(pPDFAnexo);
                            Danfe.Dispose();
                        }
                        catch
                        {
                            Mensagem.Publicar("Erro ao gerar PDF");
                        }

                        try
                        {
                            Clipboard.SetText(pEmailDestinoBase);
                        }
                        catch { }
                        // Envia e-mail
                        System.Net.Mail.MailMessage pEmail = new System.Net.Mail.MailMessage();

                        // Rementente
                        System.Net.Mail.MailAddress remetente = new System.Net.Mail.MailAddress(pEmailRemetente);
                        pEmail.From = remetente;

                        // Destinatario(s)
                        string[] destinatarios;
                        System.Net.Mail.MailAddress[] pEmailMailAddress;
                        char[] delimitador = new char[] { ';' };
                        // Divide a String Original em Cada email 
                        destinatarios = pEmailDestinoBase.Split(delimitador);
                        // prepara conjunto..
                        pEmailMailAddress = new System.Net.Mail.MailAddress[destinatarios.LongLength];
                        // Addresses are split on ';' and parsed one by one. An invalid piece,
                        // including the empty piece after a trailing ';', is logged and skipped.
                        // Example: two addresses followed by ';' add two recipients and log one
                        // error.
                        for (int i = 0; i < destinatarios.LongLength; i++)
                        {
                            // passa para o e-mail as contas do destinatario..
                            try
                            {
                                pEmailMailAddress[i] = new System.Net.Mail.MailAddress(destinatarios[i]);
                                pEmail.To.Add(pEmailMailAddress[i].ToString().Trim());
                            }
                            catch
                            {
                                Mensagem.Publicar("Erro obtendo destinatario.");
                            }
                        }
                        pEmail.BodyEncoding = System.Text.Encoding.UTF8;
                        pEmail.SubjectEncoding = System.Text.Encoding.UTF8;
                        pEmail.IsBodyHtml = true; // É ou não HTML
                        pEmail.Priority = System.Net.Mail.MailPriority.Normal; // Baixa, normal ou alta prioridade do e-mail.



                        // Cópia protegida (BCC)
                        System.Net.Mail.MailAddress cBcp = new System.Net.Mail.MailAddress("backup@nfe-empresa.example");
                        System.Net.Mail.Attachment inserirArquivo;
                        inserirArquivo = new System.Net.Mail.Attachment(pAnexo, "application/octet-stream");
                        inserirArquivo.NameEncoding = System.Text.Encoding.UTF8;
                        // The blind copy is added only when the destination is not already the
                        // fallback address, so that address does not receive the message twice.
                        if (pEmailDestinoBase != "backup@nfe-empresa.example")
                        {
                            pEmail.Bcc.Add(cBcp);
                        }

                        pEmail.Body = "NOTA FISCAL ELETRÔNICA<br> <br> <br>Você recebeu uma Nota Fiscal Eletrônica faturada pela empresa " + pRazao + " <br> <br>N. Chave de Acesso: " + pChave + " <br>Protocolo de autorização: " + pProtocolo + " <br> <br>Para mais informações sobre esta Nota entre em contato com seu fornecedor, mais informações, veja o DANFE em anexo nesta MensagemMail. <br> <br>Você pode consultar a autenticidade deste e-mail pelo portal nacional da NF-e no site http://www.nfe.fazenda.gov.br/portal ou no site do Sefaz Autorizador (http://www.fazenda.sp.gov.br/nfe/) utilizando a chave de acesso presente nesta MensagemMail.<br> <br>Favor não responder esta MensagemMail!<br> <br><br> <br> <br>Esta MensagemMail é gerada automaticamente pelo software SIEM de propriedade da Exemplar Software, para mais informações sobre o Software entre em contato pelos telefones (11)5555-0100 / (17)5555-0101 ou acesse o site http://www.nfe-empresa.example <br>" + Environment.NewLine;
                        // The subject carries the access key and the send time, so repeated sends
                        // of one note can be told apart.
                        pEmail.Subject = "Nova NFe " + pChave + " (" + System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + ")";
                        pEmail.Attachments.Add(inserirArquivo);
                        try
                        {
                            if (System.IO.File.Exists(pPDFAnexo))
                            {
                                System.Net.Mail.Attachment inserirPDFArquivo = new System.Net.Mail.Attachment(pPDFAnexo, "application/pdf");
                                inserirPDFArquivo.NameEncoding = System.Text.Encoding.UTF8;
                                pEmail.Attachments.Add(inserirPDFArquivo);
                            }
                        }
                        catch
                        {
                            Mensagem.Publicar("Erro ao anexar item na NFe");
                        }

                        // Server
                        System.Net.Mail.SmtpClient cServer = new System.Net.Mail.SmtpClient();
                        try
                        {
                            cServer.Host = pServidor;
                            cServer.Port = pPorta;
                            // SSL is enabled only when the flag is exactly 1.
                            if (pSSL == 1)
                            {
                                cServer.EnableSsl = true;
                            }
                            else
                            {
                                cServer.EnableSsl = false;
                            }
                            // 120000 ms gives the SMTP send two minutes before it times out.
                            cServer.Timeout = 120000;
                            cServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                            cServer.UseDefaultCredentials = false; // Simples
                            cServer.Credentials = new System.Net.NetworkCredential(pEmailRemetente, pSenha);
                        }
                        catch
                        {
                            Mensagem.Publicar("Erro ao montar e-mail.");
                        }

                        try
                        {
                            // Failures are logged by exception type. The recipients exception
                            // derives from SmtpException, so its catch has to come before the
                            // general SMTP one to be reached.
                            cServer.Send(pEmail);
                            Mensagem.Publicar("E-mail enviado com sucesso!");
                        }
                        catch (ObjectDisposedException ex)
                        {
                            Mensagem.Publicar("Erro ao enviar e-mail (Object disposed): " + ex.Message);
                        }
                        catch (ArgumentNullException ex)
                        {
                            Mensagem.Publicar("Erro ao enviar e-mail (Argument Null): " + ex.Message);
                        }
                        catch (ArgumentOutOfRangeException ex)
                        {
                            Mensagem.Publicar("Erro ao enviar e-mail (Argument Out Of Range): " + ex.Message);
                        }
                        catch (InvalidOperationException ex)
                        {
                            Mensagem.Publicar("Erro ao enviar e-mail (Invalid Operation): " + ex.Message);
                        }
                        catch (System.Net.Mail.SmtpFailedRecipientsException ex)
                        {
                            Mensagem.Publicar("Erro ao enviar e-mail (Recipients/destinatario): " + ex.Message);
                        }
                        catch (System.Net.Mail.SmtpException ex)
                        {
                            Mensagem.Publicar("Erro ao enviar e-mail (Smtp error): " + ex.Message + " em " + ex.InnerException + " em " + ex.Source);
                        }
                        // Disposing the message also disposes its attachments, which releases the
                        // XML and PDF files for the next run.
                        pEmail.Dispose();
                        cServer.Dispose();
                    }
                    else
                    {
                        Mensagem.Publicar("Não é possivel enviar o e-mail da NFe para este cliente, pois ele não possui e-mail em seu cadastro!");
                    }
                }
                else
                {
                    Mensagem.Publicar("Não foi possivel encontrar o arquivo da NFe.");
                }
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                Mensagem.Publicar(ex.Message + "\r\n \r\n Tente enviar este e-mail novamente!");
            }
            catch (Exception ex)
            {
                Mensagem.Publicar(ex.Message + "\r\n \r\n Tente enviar este e-mail novamente!");
            }
        }

        #endregion

        #region Exportação


        /// <summary>
        /// Exporta todas as NFe / NFCe para um diretorio informado pelo usuario..
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Exports every note in the current grid. Where both the signed note and the query
            // answer exist, it writes <key>-procNFe.xml; for each authorized event of the note
            // whose two files exist, it writes a procEventoNFe file. A failure on one note or
            // event is swallowed, and the loop goes on.
            string exportarDIR = "";
            Diretorio.ShowDialog();
            exportarDIR = Diretorio.SelectedPath;

            // An empty or cancelled folder choice fails this check and stops the export.
            if (!System.IO.Directory.Exists(exportarDIR))
            {
                MessageBox.Show("Diretório invalido!");
                return;
            }

            if (listNota.Rows.Count <= 0)
            {
                MessageBox.Show("Não exitem notas fiscais a exportar, selecione um periodo diferente!");
                return;
            }

            // Rows are walked regardless of selection, so the date range and the client filter
            // decide what is exported.
            foreach (DataGridViewRow Selecao in listNota.Rows)
            {
                try
                {
                    string pChave = "";
                    pChave = Convert.ToString(listNota.Rows[Selecao.Index].Cells[4].Value);
                    string pNota = "";
                    pNota = Convert.ToString(listNota.Rows[Selecao.Index].Cells[0].Value);

                    string Lote;
                    Lote = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-ass-nfe.xml";

                    string loteRet;
                    loteRet = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-pro-rec.xml";

                    bool possuiCancelamento = false;
                    possuiCancelamento = Convert.ToBoolean(listNota.Rows[Selecao.Index].Cells[15].Value);

                    string pCanAssinado = "";
                    pCanAssinado = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-ass-can.xml";

                    string loteCanc;
                    loteCanc = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-can.xml";

                    try
                    {
                        if (System.IO.File.Exists(Lote) && System.IO.File.Exists(loteRet))
                        {
                            XmlDocument adoc = new XmlDocument();
                            XmlDocument bdoc = new XmlDocument();
                            XmlDocument cdoc = new XmlDocument();

                            // nfeProc is built by hand as the wrapper root; the signed NFe element
                            // and the protNFe from -pro-rec.xml are imported under it in that
                            // order.
                            string Novo = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\" xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.portalfiscal.inf.br/nfe procNFe_v3.10.xsd\" versao=\"3.10\"></nfeProc>";
                            cdoc.LoadXml(Novo);
                            cdoc.PreserveWhitespace = false;

                            adoc.Load(Lote);
                            adoc.PreserveWhitespace = false;
                            XmlNodeList aXmlNodeList = adoc.GetElementsByTagName("NFe", "http://www.portalfiscal.inf.br/nfe");

                            bdoc.Load(loteRet);
                            bdoc.PreserveWhitespace = false;
                            XmlNodeList bXmlNodeList = bdoc.GetElementsByTagName("protNFe");

                            XmlNodeList xDocumentElement = cdoc.GetElementsByTagName("nfeProc");

                            // Item(0) on an empty list is null and ImportNode throws; the catch
                            // around it then skips only this note's procNFe.
                            xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(aXmlNodeList.Item(0), true));
                            xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(bXmlNodeList.Item(0), true));

                            try
                            {
                                System.IO.File.Delete(exportarDIR + "\\" + pChave + "-procNFe.xml");
                            }
                            catch { }
                            try
                            {
                                System.IO.StreamWriter SAVE = System.IO.File.CreateText(exportarDIR + "\\" + pChave + "-procNFe.xml");
                                try
                                {
                                    SAVE.Write(cdoc.OuterXml);
                                }
                                catch { }
                                SAVE.Close();
                            }
                            catch { }
                        }
                    }
                    catch { }

                    // Exporta Eventos de Cancelamento
                    // Exporta Eventos que estão autorizados..
                    try
                    {
                        DadosAccess pEventoAccess = new DadosAccess();
                        pEventoAccess.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                        // Events are matched by access key and must be flagged AUTORIZADO. arqCC
                        // and arqPermissao hold the full paths of the event request and the
                        // response.
                        pEventoAccess.strSelecao = "SELECT ID, arqCC, arqPermissao, TIPO_EVENTO, SEQUENCIA FROM FATURAMENTO_EVENTO WHERE (((CHAVE_NFE)='" + pChave + "') AND ((AUTORIZADO)=True));";
                        DataTable pEventoDataTable = pEventoAccess.Get_DS().Tables[0];
                        foreach (DataRow EvRow in pEventoDataTable.Rows)
                        {
                            string tArqEVENTO = EvRow["arqCC"].ToString();
                            string tArqRetorno = EvRow["arqPermissao"].ToString();

                            if (System.IO.File.Exists(tArqEVENTO) && System.IO.File.Exists(tArqRetorno))
                            {
                                XmlDocument adoc = new XmlDocument();
                                XmlDocument bdoc = new XmlDocument();
                                XmlDocument cdoc = new XmlDocument();

                                string Novo = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><procEventoNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\"></procEventoNFe>";
                                cdoc.LoadXml(Novo);
                                cdoc.PreserveWhitespace = false;

                                adoc.Load(tArqEVENTO);
                                adoc.PreserveWhitespace = false;
                                XmlNodeList aXmlNodeList = adoc.GetElementsByTagName("evento", "http://www.portalfiscal.inf.br/nfe");

                                bdoc.Load(tArqRetorno);
                                bdoc.PreserveWhitespace = false;
                                XmlNodeList bXmlNodeList = bdoc.GetElementsByTagName("retEvento");

                                XmlNodeList xDocumentElement = cdoc.GetElementsByTagName("procEventoNFe");

                                xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(aXmlNodeList.Item(0), true));
                                xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(bXmlNodeList.Item(0), true));

                                try
                                {
                                    // File name is key + event type + sequence, so each correction
                                    // or cancellation event of a note gets its own file.
                                    System.IO.File.Delete(exportarDIR + "\\" + pChave + "" + EvRow["TIPO_EVENTO"].ToString() + "" + EvRow["SEQUENCIA"].ToString() + "-procEventoNFe.xml");
                                }
                                catch { }
                                try
                                {
                                    System.IO.StreamWriter SAVE = System.IO.File.CreateText(exportarDIR + "\\" + pChave + "" + EvRow["TIPO_EVENTO"].ToString() + "" + EvRow["SEQUENCIA"].ToString() + "-procEventoNFe.xml");
                                    try
                                    {
                                        SAVE.Write(cdoc.OuterXml);
                                    }
                                    catch { }
                                    SAVE.Close();
                                }
                                catch { }
                            }
                        }
                    }
                    catch { }
                }
                catch
                {
                }
            }

            // Shown after the loop no matter how many files were written.
            MessageBox.Show("Operação concluida com sucesso!");

        }

        #endregion

        #region Inutilizar numeração

        /// <summary>
        /// Voids a range of numbers. It reads the range from the Inutilizar dialog, checks it,
        /// builds and signs inutNFe, validates it against the voiding schema, sends it through the
        /// server for the model, and on status 102 records the range, marks the note as cancelled
        /// and zeroes its stock movements. Request, signed request and answer are kept under
        /// NFe\&lt;initial number&gt;.
        /// </summary>
        private void btInutilizar_Click(object sender, EventArgs e)
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                string pCNPJ = "";       // 4
                int pUF = 0;              // 2
                int pModelo = 0;          // 2
                int pSerie = 0;           // 3
                double pNFInicial = 0;    // 9
                double pNFFinal = 0;      // 9
                string pJustificativa = "";

                // The dialog's values are copied before it is disposed. Closing the dialog without
                // input leaves zeros, which the UF check below rejects.
                Inutilizar pTela = new Inutilizar();
                pTela.ShowDialog();
                pCNPJ = pTela.CNPJ;
                pUF = pTela.UF;
                pModelo = pTela.MODELO;
                pSerie = pTela.SERIE;
                pNFInicial = pTela.NFINICIAL;
                pNFFinal = pTela.NFFINAL;
                pJustificativa = pTela.JUSTIFICATIVA;
                pTela.Dispose();

                if (pJustificativa.Length == 0)
                {
                    pJustificativa = "Nota fiscal não utilizada.";
                }

                // Checks in order: UF above 0, model 55 or 65, initial number above 0, final
                // number not below initial. The first one that fails shows a message and stops.
                if (!(pUF > 0))
                {
                    MessageBox.Show("Código da UF invalida!");
                    return;
                }

                if (!(pModelo == 55 || pModelo == 65))
                {
                    MessageBox.Show("Modelo invalido! Informe 55 para NFe ou 65 para NFC-e.");
                    return;
                }

                if (!(pNFInicial > 0))
                {
                    MessageBox.Show("NF inicial invalida!");
                    return;
                }

                if (!(pNFFinal >= pNFInicial))
                {
                    MessageBox.Show("NF final invalida!");
                    return;
                }
                //
                //Id
                //“ID” + cUF(2) + ano(2) + CNPJ(14) + mod(2) + serie(3) + nNFIni(9) + nNFFin(9)
                //
                string Id_Inutilizacao = "";
                // Id = UF(2) + year(2) + CNPJ(14) + model(2) + series(3) + initial(9) + final(9),
                // zero-padded, 41 digits. Example: UF 35, CNPJ '123', model 55, series 1, numbers
                // 10 to 12 give 35 + YY + 00000000000123 + 55 + 001 + 000000010 + 000000012.
                Id_Inutilizacao += pUF.ToString().PadLeft(2, '0');
                Id_Inutilizacao += DateTime.Now.Year.ToString().Substring(2, 2);
                Id_Inutilizacao += pCNPJ.PadLeft(14, '0');
                Id_Inutilizacao += pModelo.ToString().PadLeft(2, '0');
                Id_Inutilizacao += pSerie.ToString().PadLeft(3, '0');
                Id_Inutilizacao += pNFInicial.ToString().PadLeft(9, '0');
                Id_Inutilizacao += pNFFinal.ToString().PadLeft(9, '0');

                // The folder is named after the initial number and created if missing, so all
                // three voiding files fit there.
                if (!System.IO.Directory.Exists(Application.StartupPath + "\\NFe\\" + pNFInicial.ToString()))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "\\NFe\\" + pNFInicial.ToString());
                }

                // NomeArq-ped-ina.xml
                string ArqPedido = "";
                ArqPedido = Application.StartupPath + "\\NFe\\" + pNFInicial.ToString() + "\\" + Id_Inutilizacao + "-ped-ina.xml";

                // NomeArq-ass-ina.xml
                string ArqAssina = "";
                ArqAssina = Application.StartupPath + "\\NFe\\" + pNFInicial.ToString() + "\\" + Id_Inutilizacao + "-ass-ina.xml";

                // NomeArq-ina.xml
                string ArqInutilizacao = "";
                ArqInutilizacao = Application.StartupPath + "\\NFe\\" + pNFInicial.ToString() + "\\" + Id_Inutilizacao + "-ina.xml";

                string XmlPedido = string.Empty;
                // xJust is escaped with SecurityElement.Escape, so characters such as '<' or '&'
                // become entities. The other values are inserted unescaped, and the numbers
                // unpadded.
                XmlPedido = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?>"
                + "<inutNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"3.10\">"
                + "<infInut Id=\"ID" + Id_Inutilizacao + "\">"
                + "<tpAmb>" + iAmbiente.ToString() + "</tpAmb>"
                + "<xServ>INUTILIZAR</xServ>"
                + "<cUF>" + pUF + "</cUF>"
                + "<ano>" + DateTime.Now.Year.ToString().Substring(2, 2) + "</ano>"
                + "<CNPJ>" + pCNPJ + "</CNPJ>"
                + "<mod>" + pModelo + "</mod>"
                + "<serie>" + pSerie + "</serie>"
                + "<nNFIni>" + pNFInicial + "</nNFIni>"
                + "<nNFFin>" + pNFFinal + "</nNFFin>"
                + "<xJust>" + System.Security.SecurityElement.Escape(pJustificativa) + "</xJust>"
                + "</infInut></inutNFe>";
                if (System.IO.File.Exists(ArqPedido)) System.IO.File.Delete(ArqPedido);
                System.IO.StreamWriter SW2 = System.IO.File.CreateText(ArqPedido);
                try
                {
                    SW2.Write(XmlPedido);
                }
                catch { }
                SW2.Close();

                if (!System.IO.File.Exists(ArqPedido))
                {
                    MessageBox.Show("Arquivo de Inutilização da NFe não foi encontrado!");
                    return;
                }

                XmlDocument pCabInut = new XmlDocument();
                pCabInut.Load(ArqPedido);

                // Assinatura do XML
                if (System.IO.File.Exists(ArqAssina)) System.IO.File.Delete(ArqAssina);

                // The reference points at infInut through Id 'ID' plus the composed id, and the
                // signature uses the same SHA1 settings as Enviar.
                Reference pRef = new Reference();
                pRef.Uri = "#ID" + Id_Inutilizacao;
                pRef.AddTransform(new XmlDsigEnvelopedSignatureTransform());
                pRef.AddTransform(new XmlDsigC14NTransform());
                // Assinatura da NF-e: RSA-SHA1 com resumo SHA1 (o padrão do framework atual é SHA256)
                pRef.DigestMethod = SignedXml.XmlDsigSHA1Url;

                SignedXml pXml = new SignedXml(pCabInut);
                pXml.SigningKey = oCertificado.PrivateKey;
                pXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
                pXml.AddReference(pRef);
                pXml.ComputeSignature();

                KeyInfo pKeyInfo = new KeyInfo();
                pKeyInfo.AddClause(new KeyInfoX509Data(oCertificado));
                pXml.KeyInfo = pKeyInfo;

                XmlElement pSignature = pXml.GetXml();
                pCabInut.DocumentElement.AppendChild(pCabInut.ImportNode(pSignature, true));

                XmlTextWriter txtInutWriter = new XmlTextWriter(ArqAssina, new System.Text.UTF8Encoding(false));
                pCabInut.WriteTo(txtInutWriter);
                txtInutWriter.Close();

                if (!System.IO.File.Exists(ArqAssina))
                {
                    MessageBox.Show("Arquivo de inutilização da NFe assinado não foi encontrado!" + Environment.NewLine + "Assine antes de validar!");
                    return;
                }

                Validacao pValidacao = new Validacao();
                // Any non-empty validation result stops the voiding before anything is sent.
                string strValidacao = pValidacao.validaXML(ArqAssina, Application.StartupPath + "\\xsd3\\inutNFe_v3.10.xsd");
                if (strValidacao != string.Empty)
                {
                    MessageBox.Show(strValidacao);
                    return;
                }
                if (strValidacao == "NotFound")
                {
                    MessageBox.Show("Arquivo não encontrado!");
                    return;
                }

                XmlDocument pInutilizacao = new XmlDocument();
                if (System.IO.File.Exists(ArqAssina))
                {
                    pInutilizacao.Load(ArqAssina);
                }
                else
                {
                    MessageBox.Show("Não foi possivel localizar o arquivo de Cancelamento de NFe assinado!");
                    return;
                }

                // Envio do arquivo
                string pRetInut = "";
                // Model 55 goes through Servidor and model 65 through ServidorC. Their answers are
                // saved unchanged to -ina.xml.
                if (pModelo == 55)
                {
                    pRetInut = Servidor.Inutiliza(pInutilizacao.OuterXml); // Envio do arquivo de inutilização
                }
                else
                {
                    pRetInut = ServidorC.Inutiliza(pInutilizacao.OuterXml); // Envio do arquivo de inutilização
                }


                // carrega resultados...
                System.IO.StreamWriter SW22 = System.IO.File.CreateText(ArqInutilizacao);
                try
                {
                    SW22.Write(pRetInut);
                }
                catch { }
                SW22.Close();

                XmlDocument pFileRetInut = new XmlDocument();
                if (System.IO.File.Exists(ArqInutilizacao))
                {
                    pFileRetInut.Load(ArqInutilizacao);
                }

                DataSet pRetInutDataSet = new DataSet();
                // DataSet.ReadXml infers tables from the answer. Table 1 row 0 is read by column
                // position: 2 as the status code, 3 as the reason, 7 to 12 as the values inserted
                // below. An empty or non-XML answer makes ReadXml throw, and the outer catch shows
                // the error.
                pRetInutDataSet.ReadXml(ArqInutilizacao, XmlReadMode.Auto);

                DataRow infInut;
                infInut = pRetInutDataSet.Tables[1].Rows[0];
                if (infInut[2].ToString() == "102")
                {
                    // Inutilizacao ok
                    DadosAccess pAccessInut = new DadosAccess();
                    pAccessInut.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
                    pAccessInut.strSelecao = "INSERT INTO Faturamento_NotaFiscal_Inutilizada ( Modelo, Serie, NumeroInicial, NumeroFinal, Protocolo, DtHora ) VALUES ('" + infInut[7].ToString() + "', '" + infInut[8].ToString() + "', '" + infInut[9].ToString() + "', '" + infInut[10].ToString() + "', '" + infInut[12].ToString() + "', '" + infInut[11].ToString() + "')";
                    string Inutilizada = "";
                    Inutilizada = pAccessInut.Exec_SQL();

                    // The note code is model(2) + first digit of series + first six digits of the
                    // six-padded initial number. Example: model 55, series 1, initial 123 give
                    // 551000123; initial 1234567 contributes 123456.
                    pAccessInut.strSelecao = "UPDATE Faturamento_NotaFiscal SET Cancelado = True WHERE (Faturamento_NotaFiscal.Código = " + pModelo.ToString().PadLeft(2, '0').Substring(0, 2) + pSerie.ToString().PadLeft(1, '0').Substring(0, 1) + pNFInicial.ToString().PadLeft(6, '0').Substring(0, 6) + ");";
                    pAccessInut.Exec_SQL();
                    try
                    {
                        // Stock movements linked to that note get quantity and values set to zero;
                        // a failure here is swallowed.
                        pAccessInut.strSelecao = "UPDATE Faturamento_NotaFiscal_movimento INNER JOIN Estoque_Movimento ON Faturamento_NotaFiscal_movimento.ESTOQUE = Estoque_Movimento.Movimento SET Estoque_Movimento.Quantidade = 0, Estoque_Movimento.Valor_Unitario = 0, Estoque_Movimento.Valor_Total = 0 WHERE (((Faturamento_NotaFiscal_movimento.NotaFiscal)=" + pModelo.ToString().PadLeft(2, '0').Substring(0, 2) + pSerie.ToString().PadLeft(1, '0').Substring(0, 1) + pNFInicial.ToString().PadLeft(6, '0').Substring(0, 6) + "))";
                        Inutilizada = pAccessInut.Exec_SQL();
                    }
                    catch { }
                    // Inutilizada holds the stock update result, or the insert result if the stock
                    // update threw. Only OK reloads the grid; the success message appears either
                    // way.
                    if (Inutilizada != "OK")
                    {
                        MessageBox.Show("Não foi possivel inativar a nf no banco de dados!");
                    }
                    else
                    {
                        Lista(false);// FALSE o comando indica que deve listar todas as notas do periodo selecionado sem fazer nenhum filtro por nota ja enviada
                    }

                    MessageBox.Show("Nota fiscal eletrônica inutilizada com sucesso!");
                }
                else
                {
                    MessageBox.Show("Ocorreu o erro ao inutilizar Nota Fiscal (" + infInut[2].ToString() + ") " + infInut[3].ToString());
                    return;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Ocorreu o erro ao inutilizar Nota Fiscal: " + ex.Message);
            }

        }

        #endregion

        #region Close

        /// <summary>
        /// Kills the external viewer, then asks before closing. A close started by Application.Exit
        /// passes without prompts. Otherwise, pending notes trigger a warning, and a second prompt
        /// confirms the exit. Answering No to either cancels the close, and Application.Exit runs
        /// only when the pending warning did not cancel it.
        /// </summary>
        private void Menu_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            try
            {
                eDanfe.Kill();
            }
            catch { }
            // Fechamento já decidido pelo próprio programa (Application.Exit): não pergunta de novo
            if (e.CloseReason == CloseReason.ApplicationExitCall) return;
            // Prevenir o fechamento do menu caso a nota não tenha sido enviada!
            if (NFpendente > 0)
            {
                // The default button is No, so pressing Enter keeps the manager open while notes
                // are pending.
                if (MessageBox.Show("ATENÇÃO PARA AS PENDÊNCIAS" + Environment.NewLine + Environment.NewLine + "Existem notas fiscal não enviadas ou não consultadas, deseja sair do gerenciador sem concluir?", "NFe EM PENDÊNCIA", System.Windows.Forms.MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }


            // This prompt appears even after the pending warning cancelled the close; answering
            // Yes then does not exit, because e.Cancel is already set.
            if (MessageBox.Show("Deseja realmente fechar esta aplicativo?", "Exemplar Software - Gerenciador de NFe", System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Stop) == System.Windows.Forms.DialogResult.Yes)
            {
                if (!e.Cancel) Application.Exit(); // encerra aplicativo..
            }
            else
            {
                e.Cancel = true;
            }
        }

        #endregion

        /// <summary>
        /// Junta NFe e retorno da SEFAZ, retorna o caminho do XML gerado
        /// </summary>
        /// <param name="Reg"></param>
        /// <returns></returns>
        private string MontaNFeFim(int Reg)
        {
            // Merges the signed note with the protNFe from -pro-rec.xml into <key>-procNFe.xml in
            // the note's folder and copies it to the application folder as <code>-procNFe.xml. For
            // cancelled notes it also merges the old-style cancellation request and answer into a
            // procCancNFe file. It returns the procNFe path whether or not the file was built, and
            // "" only when reading the grid row throws.
            System.Xml.XmlDocument adoc;
            System.Xml.XmlDocument bdoc;
            System.Xml.XmlDocument cdoc;
            System.Xml.XmlNodeList aXmlNodeList;
            System.Xml.XmlNodeList bXmlNodeList;

            try
            {
                string pChave = "";
                pChave = Convert.ToString(listNota.Rows[Reg].Cells[4].Value);

                string pNota = "";
                pNota = Convert.ToString(listNota.Rows[Reg].Cells[0].Value);

                string destino = "";
                string Lote;
                Lote = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-ass-nfe.xml";

                string loteRet;
                loteRet = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-pro-rec.xml";

                bool possuiCancelamento = false;
                possuiCancelamento = Convert.ToBoolean(listNota.Rows[Reg].Cells[15].Value);

                string pCanAssinado = "";
                pCanAssinado = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-ass-can.xml";

                string loteCanc;
                loteCanc = Application.StartupPath + "\\NFe\\" + pNota + "\\" + pChave + "-can.xml";

                destino = Application.StartupPath + "\\NFe\\" + pNota + "\\";

                string destino_final;
                destino_final = Application.StartupPath;

                try
                {
                    if (System.IO.File.Exists(Lote) && System.IO.File.Exists(loteRet))
                    {
                        adoc = new System.Xml.XmlDocument();
                        bdoc = new System.Xml.XmlDocument();
                        cdoc = new System.Xml.XmlDocument();

                        string Novo = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><nfeProc xmlns=\"http://www.portalfiscal.inf.br/nfe\" xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.portalfiscal.inf.br/nfe procNFe_v3.10.xsd\" versao=\"3.10\"></nfeProc>";
                        cdoc.LoadXml(Novo);
                        cdoc.PreserveWhitespace = false;

                        adoc.Load(Lote);
                        adoc.PreserveWhitespace = false;
                        aXmlNodeList = adoc.GetElementsByTagName("NFe", "http://www.portalfiscal.inf.br/nfe");

                        bdoc.Load(loteRet);
                        bdoc.PreserveWhitespace = false;
                        bXmlNodeList = bdoc.GetElementsByTagName("protNFe");

                        XmlNodeList xDocumentElement = cdoc.GetElementsByTagName("nfeProc");

                        xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(aXmlNodeList.Item(0), true));
                        xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(bXmlNodeList.Item(0), true));

                        try
                        {
                            System.IO.File.Delete(destino + "\\" + pChave + "-procNFe.xml");
                        }
                        catch { }
                        try
                        {
                            System.IO.StreamWriter SAVE = System.IO.File.CreateText(destino + "\\" + pChave + "-procNFe.xml");
                            try
                            {
                                SAVE.Write(cdoc.OuterXml);
                            }
                            catch { }
                            SAVE.Close();
                        }
                        catch { }
                        try
                        {
                            // The copy in the application folder is named by note code and
                            // overwrites any earlier copy.
                            System.IO.File.Copy(destino + "\\" + pChave + "-procNFe.xml", destino_final + "\\" + pNota + "-procNFe.xml", true);
                        }
                        catch { }
                    }
                }
                catch { }

                // Gerar processo XML de cancelamento
                try
                {
                    // Runs only when the row's Cancelado flag is set and both the -ass-can and
                    // -can files exist; cancellations made through events are not merged here.
                    if (possuiCancelamento)
                    {
                        if (System.IO.File.Exists(pCanAssinado) && System.IO.File.Exists(loteCanc))
                        {
                            adoc = new System.Xml.XmlDocument();
                            bdoc = new System.Xml.XmlDocument();
                            cdoc = new System.Xml.XmlDocument();

                            string Novo = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><procCancNFe versao=\"3.10\" xmlns=\"http://www.portalfiscal.inf.br/nfe\"></procCancNFe>";
                            cdoc.LoadXml(Novo);
                            cdoc.PreserveWhitespace = false;

                            adoc.Load(pCanAssinado);
                            adoc.PreserveWhitespace = false;
                            aXmlNodeList = adoc.GetElementsByTagName("cancNFe", "http://www.portalfiscal.inf.br/nfe");

                            bdoc.Load(loteCanc);
                            bdoc.PreserveWhitespace = false;
                            bXmlNodeList = bdoc.GetElementsByTagName("retCancNFe", "http://www.portalfiscal.inf.br/nfe");

                            XmlNodeList xDocumentElement = cdoc.GetElementsByTagName("procCancNFe");

                            xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(aXmlNodeList.Item(0), true));
                            xDocumentElement.Item(0).AppendChild(cdoc.ImportNode(bXmlNodeList.Item(0), true));

                            try
                            {
                                System.IO.File.Delete(destino + "\\" + pChave + "-procCancNFe.xml");
                            }
                            catch { }
                            try
                            {
                                System.IO.StreamWriter SAVE = System.IO.File.CreateText(destino + "\\" + pChave + "-procCancNFe.xml");
                                try
                                {
                                    SAVE.Write(cdoc.OuterXml);
                                }
                                catch { }
                                SAVE.Close();
                            }
                            catch { }
                            try
                            {
                                System.IO.File.Copy(destino + "\\" + pChave + "-procCancNFe.xml", destino_final + "\\" + pNota + "-procCancNFe.xml", true);
                            }
                            catch { }
                        }
                    }
                }
                catch { }

                // The path is returned even when the merge above was skipped, so callers have to
                // check that the file exists.
                return destino + "\\" + pChave + "-procNFe.xml";

            }
            catch {}

            return "";

        }

        /// <summary>
        /// Localizar uma NFe no banco de dados atraves de um filtro
        /// </summary>
        private void btLocalizar_Click(object sender, EventArgs e)
        {
            // Search reuses Lista, which reads txtCliente on each call together with the two
            // dates.
            Lista(false);
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void cmdFechar_Click(object sender, EventArgs e)
        {
            // Starts automatic mode; the button's caption reads Envio Automatico.
            AtivaContinuo();
        }

        /// <summary>
        /// Runs the NFC-e status check, shows the overlay with a moving progress bar, and starts
        /// the timer. The status result does not block startup, and any failure is swallowed.
        /// </summary>
        private void AtivaContinuo()
        {
            try
            {
                ConsultaStatusNFCe();
            }
            catch { }

            try
            {
                progress.Style = ProgressBarStyle.Marquee;
                progress.MarqueeAnimationSpeed = 30;
                progress.Show();
                groupAuto.Visible = true;
                timerAuto.Enabled = true;
            }
            catch { }
        }

        /// <summary>
        /// Stops the timer and hides the overlay. A tick already running finishes its pass, because
        /// the timer is only checked between ticks.
        /// </summary>
        private void cmdAutoCancela_Click(object sender, EventArgs e)
        {
            timerAuto.Enabled = false;
            groupAuto.Visible = false;
            progress.Style = ProgressBarStyle.Continuous;
            progress.MarqueeAnimationSpeed = 0;
            progress.Hide();
        }

        /// <summary>
        /// One pass of automatic mode. It reloads all pending notes, sends each NEnviada note and
        /// queries each NConsulta note, and keeps per-note attempt counts in qtEnvioNFe and
        /// qtConsultaNFe. Errors are swallowed so the loop keeps going, and the timer is re-armed
        /// at the end.
        /// </summary>
        private void timerAuto_Tick(object sender, EventArgs e)
        {
            // Disabling the timer while the pass runs prevents a new tick from starting before
            // this one ends; the tick interval therefore counts from the end of each pass.
            timerAuto.Enabled = false;
            try
            {
                string sNota = "";
                string sChave = "";
                string sAssNota = "";
                string sRecibo = "";
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12 | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls;

                // Loads pending notes regardless of the date pickers, replacing whatever the user
                // was viewing.
                Lista(true);

                DadosAccess pAccessDados = new DadosAccess();
                pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";

                foreach (DataGridViewRow Selecao in listNota.Rows)
                {
                    try
                    {
                        // pega dados do banco para enviar
                        sAssNota = "";
                        sAssNota = Convert.ToString(listNota.Rows[Selecao.Index].Cells[5].Value);
                        sChave = "";
                        sChave = Convert.ToString(listNota.Rows[Selecao.Index].Cells[4].Value);
                        sNota = "";
                        sNota = Convert.ToString(listNota.Rows[Selecao.Index].Cells[0].Value);
                        sRecibo = "";
                        sRecibo = Convert.ToString(listNota.Rows[Selecao.Index].Cells[6].Value);

                        // Verifica se a linha selecionada esta em condições de ser enviada...
                        StatusNFe pStatus;
                        string rTransmite;
                        pStatus = StatusNFe.Pronta;
                        pStatus = VerificaTipo(Selecao.Index);
                        if (pStatus == StatusNFe.NEnviada)
                        {
                            // Verifica se já foi enviado anteriormente para a sefaz e não houve resposta!
                            long qtEnvioNFe = 0;
                            try
                            {
                                // The counter read falls back to 0 if the query fails, which lets
                                // the note be tried again.
                                pAccessDados.strSelecao = "SELECT Faturamento_NotaFiscal.qtEnvioNFe FROM Faturamento_NotaFiscal WHERE (((Faturamento_NotaFiscal.Código)=" + sNota + "));";
                                qtEnvioNFe = pAccessDados.Exec_MAX();
                            }
                            catch { }
                            // Up to six attempts per note, slower as the count grows: counts 3 and
                            // 4 wait 2 s, count 5 waits 2 s plus 4 s, and count 6 or more is
                            // skipped for good. Sleeps block the UI thread.
                            if (qtEnvioNFe < 6)
                            {
                                if (qtEnvioNFe > 2)
                                    System.Threading.Thread.Sleep(2000);
                                if (qtEnvioNFe > 4)
                                    System.Threading.Thread.Sleep(4000);

                                rTransmite = "";
                                try
                                {
                                    // The count increases only when Enviar returns, and Enviar
                                    // reports failures as text, so a rejected send still uses up
                                    // an attempt.
                                    rTransmite = Enviar(sChave, sNota, sAssNota);
                                    qtEnvioNFe += 1;
                                }
                                catch (Exception)
                                {
                                }
                                try
                                {
                                    // Enviar
                                    pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET Faturamento_NotaFiscal.qtEnvioNFe = " + qtEnvioNFe.ToString() + " WHERE (((Faturamento_NotaFiscal.Código)=" + sNota + "));";
                                    rTransmite = pAccessDados.Exec_SQL();
                                }
                                catch { }
                            }
                        }
                        // verifica se pode consultar recibo..
                        if (pStatus == StatusNFe.NConsulta)
                        {
                            // Verifica se já foi enviado anteriormente para a sefaz e não houve resposta!
                            long qtConsultaNFe = 0;
                            // Same attempt and delay scheme for receipt queries, using
                            // qtConsultaNFe. A note sent in this pass was classified before
                            // sending, so its query waits for the next tick.
                            try
                            {
                                pAccessDados.strSelecao = "SELECT Faturamento_NotaFiscal.qtConsultaNFe FROM Faturamento_NotaFiscal WHERE (((Faturamento_NotaFiscal.Código)=" + sNota + "));";
                                qtConsultaNFe = pAccessDados.Exec_MAX();
                            }
                            catch { }
                            if (qtConsultaNFe < 6)
                            {
                                if (qtConsultaNFe > 2)
                                    System.Threading.Thread.Sleep(2000);
                                if (qtConsultaNFe > 4)
                                    System.Threading.Thread.Sleep(4000);

                                rTransmite = "";
                                try
                                {
                                    rTransmite = Consultar(sChave, sNota, sRecibo);
                                    qtConsultaNFe += 1;
                                }
                                catch (Exception)
                                {
                                }
                                try
                                {
                                    // Consultar
                                    pAccessDados.strSelecao = "UPDATE Faturamento_NotaFiscal SET Faturamento_NotaFiscal.qtConsultaNFe = " + qtConsultaNFe.ToString() + " WHERE (((Faturamento_NotaFiscal.Código)=" + sNota + "));";
                                    rTransmite = pAccessDados.Exec_SQL();
                                }
                                catch { }
                            }
                        }

                    }
                    catch (Exception)
                    {
                    }
                }

            }
            catch (Exception)
            {
            }
            // The timer is re-armed even after a failure, so automatic mode keeps running until
            // cmdAutoCancela_Click stops it.
            timerAuto.Enabled = true;
        }

        #region Barra QRCode

        /// <summary>
        /// Encodes the QR content as an image with the ThoughtWorks encoder and saves it as JPEG at
        /// NFe\&lt;code&gt;\&lt;code&gt;.jpg, returning that path for Enviar to store in
        /// NFC_QRcode.
        /// </summary>
        public string gerarQRCode(string nNota, string nChave, string DadosQrCode)
        {
            string caminho = "";
            caminho = Application.StartupPath + "\\NFe\\" + nNota + "\\" + nNota + ".jpg";
            ThoughtWorks.QRCode.Codec.QRCodeEncoder encoder = new ThoughtWorks.QRCode.Codec.QRCodeEncoder();

            encoder.QRCodeEncodeMode = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ENCODE_MODE.BYTE;

            encoder.QRCodeScale = 2;
            // Scale and version are fixed. Content longer than a version 15 symbol can hold makes
            // Encode throw, and Enviar's inner catch swallows it.
            encoder.QRCodeVersion = 15;

            // The error-correction level is fixed to M, so only the M branch below runs.
            string errorCorrect = "M";

            if (errorCorrect == "L")
                encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.L;
            else if (errorCorrect == "M")
                encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.M;
            else if (errorCorrect == "Q")
                encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.Q;
            else if (errorCorrect == "H")
                encoder.QRCodeErrorCorrect = ThoughtWorks.QRCode.Codec.QRCodeEncoder.ERROR_CORRECTION.H;

            System.Drawing.Image img =
                encoder.Encode(DadosQrCode);

            // FileMode.Create overwrites the image from an earlier send of the same note.
            System.IO.FileStream f = new System.IO.FileStream(caminho,
                System.IO.FileMode.Create);
            img.Save(f, System.Drawing.Imaging.ImageFormat.Jpeg);
            f.Close();
            img.Dispose();
            return caminho;

        }
        #endregion
    }
}
