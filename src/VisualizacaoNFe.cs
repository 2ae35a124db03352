/*
 * Builds a text DANFE for each selected note and keeps it for both the screen and the PDF.
 * CarregaDanfe reads the note rows and loads each note's signed XML. It turns the XML into lines
 * through Valor and Filho, then appends the lines and the QR image path to Danfes and QRCodes at
 * the same index before adding a tab. PDF writes whatever those lists hold, so it has to run after
 * CarregaDanfe. A second CarregaDanfe call appends more notes instead of replacing the earlier
 * ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Writer;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// DANFE das notas: uma aba por nota, com os dados do banco e do XML da nota e, na NFC-e, a
    /// imagem do QR Code; PDF grava o mesmo DANFE em arquivo.
    /// </summary>
    public class VisualizacaoNFe : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TabControl tabNotas;

        // Linhas do DANFE e imagem do QR Code (ou vazio) de cada nota carregada
        private List<string[]> Danfes = new List<string[]>();
        private List<string> QRCodes = new List<string>();

        // Fonte com os acentos do português (pacote fonts-dejavu-core)
        private const string FontePDF = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        public VisualizacaoNFe()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.tabNotas = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabNotas
            // 
            this.tabNotas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabNotas.Name = "tabNotas";
            // 
            // VisualizacaoNFe
            // 
            this.ClientSize = new System.Drawing.Size(760, 560);
            this.Controls.Add(this.tabNotas);
            this.Name = "VisualizacaoNFe";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DANFE - Visualização das NF-e";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Carrega o DANFE da nota, ou de todas as notas marcadas para emitir quando nota é vazio.
        /// </summary>
        public void CarregaDanfe(string nota)
        {
            DadosAccess pAccessDados = new DadosAccess();
            pAccessDados.strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + Application.StartupPath + "\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";
            // With a code, the query returns that single row through the positional ? parameter;
            // with an empty string it returns every row flagged chkEmitir. ORDER BY fixes the
            // order that the tabs, Danfes and the PDF pages share.
            pAccessDados.strSelecao = "SELECT Código, NFe_Chave, NFe_Protocolo, NFe_dhRecibo, NFC_QRcode, Cancelado FROM Faturamento_NotaFiscal WHERE " + (nota.Length > 0 ? "Código = ?" : "chkEmitir = true") + " ORDER BY Código";
            pAccessDados.Parametros = nota.Length > 0 ? new object[] { nota } : new object[0];

            foreach (DataRow pNota in pAccessDados.Get_DS().Tables[0].Rows)
            {
                string pCodigo = pNota["Código"].ToString();
                string pChave = pNota["NFe_Chave"].ToString();
                XmlDocument pDoc = new XmlDocument();
                // The path joins the note's code folder and its access key. If loading fails, the
                // exception ends the loop, and the notes before it stay added.
                pDoc.Load(Application.StartupPath + "\\NFe\\" + pCodigo + "\\" + pChave + "-ass-nfe.xml");

                List<string> pLinhas = new List<string>();
                // A code starting with 65 selects the NFC-e title, and the same test below decides
                // whether a QR image path is kept.
                pLinhas.Add(pCodigo.StartsWith("65") ? "DANFE NFC-e - Documento Auxiliar da Nota Fiscal de Consumidor Eletrônica" : "DANFE - Documento Auxiliar da Nota Fiscal Eletrônica");
                pLinhas.Add("");
                pLinhas.Add("Emitente: " + Valor(pDoc, "emit", "xNome") + "  CNPJ: " + Valor(pDoc, "emit", "CNPJ"));
                pLinhas.Add("Destinatário: " + Valor(pDoc, "dest", "xNome") + "  CNPJ/CPF: " + Valor(pDoc, "dest", "CNPJ") + Valor(pDoc, "dest", "CPF"));
                pLinhas.Add("Número: " + Valor(pDoc, "ide", "nNF") + "  Série: " + Valor(pDoc, "ide", "serie") + "  Emissão: " + Valor(pDoc, "ide", "dhEmi"));
                pLinhas.Add("Chave de acesso: " + pChave);
                pLinhas.Add("Protocolo de autorização: " + pNota["NFe_Protocolo"] + "  " + pNota["NFe_dhRecibo"]);
                if (Convert.ToBoolean(pNota["Cancelado"]))
                    pLinhas.Add("*** NOTA CANCELADA ***");
                pLinhas.Add("");
                // The columns are 10 and 36 characters left-aligned, then 8, 10 and 10
                // right-aligned, so the monospace font lines up the header and item rows. A value
                // longer than its width is not cut and shifts the rest of its row.
                pLinhas.Add(string.Format("{0,-10} {1,-36} {2,8} {3,10} {4,10}", "Código", "Descrição", "Qtde", "Vl.Unit", "Vl.Total"));
                foreach (XmlElement pProd in pDoc.GetElementsByTagName("prod", "http://www.portalfiscal.inf.br/nfe"))
                {
                    pLinhas.Add(string.Format("{0,-10} {1,-36} {2,8} {3,10} {4,10}", Filho(pProd, "cProd"), Filho(pProd, "xProd"), Filho(pProd, "qCom"), Filho(pProd, "vUnCom"), Filho(pProd, "vProd")));
                }
                pLinhas.Add("");
                pLinhas.Add("Valor total da nota: R$ " + Valor(pDoc, "ICMSTot", "vNF"));

                Danfes.Add(pLinhas.ToArray());
                string pImagemQR = pCodigo.StartsWith("65") ? pNota["NFC_QRcode"].ToString() : "";
                QRCodes.Add(pImagemQR);

                TabPage pAba = new TabPage("NF " + pCodigo);
                TextBox pTexto = new TextBox();
                pTexto.Multiline = true;
                pTexto.ReadOnly = true;
                pTexto.ScrollBars = ScrollBars.Both;
                pTexto.Font = new Font(FontFamily.GenericMonospace, 9F);
                pTexto.Dock = DockStyle.Fill;
                pTexto.Lines = pLinhas.ToArray();
                pAba.Controls.Add(pTexto);
                // For an NF-e the path is empty and File.Exists returns false, so only an NFC-e
                // whose image file exists gets the picture.
                if (File.Exists(pImagemQR))
                {
                    PictureBox pQRCode = new PictureBox();
                    pQRCode.SizeMode = PictureBoxSizeMode.AutoSize;
                    pQRCode.Dock = DockStyle.Right;
                    pQRCode.Image = new Bitmap(new MemoryStream(File.ReadAllBytes(pImagemQR)));
                    pAba.Controls.Add(pQRCode);
                }
                tabNotas.TabPages.Add(pAba);
            }
        }

        /// <summary>
        /// Grava os DANFEs carregados num arquivo PDF, uma página por nota.
        /// </summary>
        public void PDF(string arquivo)
        {
            PdfDocumentBuilder pPdf = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont pFonte = pPdf.AddTrueTypeFont(File.ReadAllBytes(FontePDF));
            for (int i = 0; i < Danfes.Count; i++)
            {
                PdfPageBuilder pPagina = pPdf.AddPage(PageSize.A4);
                // Lines start at y 800 and step down 12 points, and the check below opens a new A4
                // page before drawing under 40. A page therefore holds 64 lines, from 800 down to
                // 44.
                double y = 800;
                foreach (string pLinha in Danfes[i])
                {
                    if (y < 40)
                    {
                        pPagina = pPdf.AddPage(PageSize.A4);
                        y = 800;
                    }
                    pPagina.AddText(pLinha, 8, new PdfPoint(30, y), pFonte);
                    y -= 12;
                }
                if (File.Exists(QRCodes[i]))
                {
                    // The image is placed under the last line: after 12 lines y is 656, so it
                    // spans 496 to 646 vertically and 30 to 190 across. AddJpeg reads the bytes as
                    // JPEG data.
                    pPagina.AddJpeg(File.ReadAllBytes(QRCodes[i]), new PdfRectangle(30, y - 160, 190, y - 10));
                }
            }
            File.WriteAllBytes(arquivo, pPdf.Build());
        }

        /// <summary>
        /// Takes the first element named pGrupo in the NF-e namespace anywhere in the document and
        /// returns the text of its pCampo child, or an empty string when the group is absent.
        /// </summary>
        private static string Valor(XmlDocument pDoc, string pGrupo, string pCampo)
        {
            XmlNodeList pGrupos = pDoc.GetElementsByTagName(pGrupo, "http://www.portalfiscal.inf.br/nfe");
            return pGrupos.Count > 0 ? Filho((XmlElement)pGrupos[0], pCampo) : "";
        }

        private static string Filho(XmlElement pElemento, string pCampo)
        {
            // The indexer returns the first direct child with this local name in the NF-e
            // namespace, or null, which becomes an empty string.
            XmlElement pFilho = pElemento[pCampo, "http://www.portalfiscal.inf.br/nfe"];
            return pFilho != null ? pFilho.InnerText : "";
        }
    }
}
