/*
 * Tests transmission to the authority's web services from the main menu: batch sending,
 * authorization queries, the NFC-e QR code built with the CSC, the status window and the automatic
 * mode. Each test seeds a fresh database and notes, selects rows and clicks menu buttons, then
 * checks the published log, database columns and generated files. Cor finds a grid row by note
 * code and returns its colour. In the first test that colour moves from the sent colour
 * (255,192,128) to the authorized colour (128,255,128). A note is sent with cmdEnvia before
 * cmdConsulta queries its authorization.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;
using static Nota_Fiscal_Eletronica.Tests.Ambiente;

namespace Nota_Fiscal_Eletronica.Tests
{
    public class WebServicosTests
    {
        static Color Cor(Menu menu, long nota)
        {
            // First throws when the note is not in the grid, so a missing row fails the test
            // instead of yielding a default colour.
            return Campo<DataGridView>(menu, "listNota").Rows.Cast<DataGridViewRow>().First(l => Convert.ToInt64(l.Cells[0].Value) == nota).Cells[0].Style.BackColor;
        }

        [Fact]
        public void Transmite_NFe_e_consulta_a_autorizacao()
        {
            NovoBanco();
            NovaNota(551000001);
            // 551000002 points to a file that does not exist, so its send reports the missing file
            // and the note stays unsent.
            Sql("INSERT INTO Faturamento_NotaFiscal (Código, Nome, DataEmissao, NFe_Chave, NFe_ArquivoXML) VALUES (551000002, 'SEM ARQUIVO', '" + Hoje + "', '" + Chave(551000002) + "', 'nao-existe.xml')");
            // Nota de outra UF: a SEFAZ recusa o lote, sem recibo
            NovaNota(551000009);
            string outraUF = Path.Combine(Pasta, "NFe", "551000009", "nota.xml");
            // Replacing cUF 35 with 41 in the generated XML makes the batch fail with 226 and no
            // receipt, so this note also stays unsent.
            File.WriteAllText(outraUF, File.ReadAllText(outraUF).Replace("<cUF>35</cUF>", "<cUF>41</cUF>"));
            Tela(() =>
            {
                Menu menu = AbreMenu();
                // All three notes go in one click, and each outcome appears in the published log.
                Seleciona(menu, 551000001, 551000002, 551000009);
                Clica(menu, "cmdEnvia");
                Assert.Contains("Arquivo da NFe não foi encontrado!", Publicado(menu));
                Assert.Contains("103 Lote recebido com sucesso", Publicado(menu));
                Assert.Contains("226 Rejeicao: Codigo da UF do Emitente diverge da UF autorizadora", Publicado(menu));
                Assert.Equal(false, Sql("SELECT NFe_stEnviado FROM Faturamento_NotaFiscal WHERE Código = 551000009"));
                // The receipt number is stored in NFe_AssinadoXML and has 15 digits.
                string recibo = (string)Sql("SELECT NFe_AssinadoXML FROM Faturamento_NotaFiscal WHERE Código = 551000001");
                Assert.Matches("^[0-9]{15}$", recibo);
                // The signed, validated and sent flags are each 1, so their sum is 3.
                Assert.Equal(3L, Sql("SELECT NFe_stAssinado + NFe_stValidado + NFe_stEnviado FROM Faturamento_NotaFiscal WHERE Código = 551000001"));
                Assert.Equal(false, Sql("SELECT NFe_stEnviado FROM Faturamento_NotaFiscal WHERE Código = 551000002"));
                Assert.Equal(Color.FromArgb(255, 192, 128), Cor(menu, 551000001));

                Seleciona(menu, 551000001);
                Clica(menu, "cmdConsulta");
                Assert.Contains("AUTORIZADO! Protocolo: ", Publicado(menu));
                XmlDocument assinado = new XmlDocument();
                assinado.Load(Path.Combine(Pasta, "NFe", "551000001", Chave(551000001) + "-ass-nfe.xml"));
                // The DigestValue of the signed file must be copied into NFe_DigVal.
                Assert.Equal(assinado.GetElementsByTagName("DigestValue")[0].InnerText, Sql("SELECT NFe_DigVal FROM Faturamento_NotaFiscal WHERE Código = 551000001"));
                // Authorization stores a 15-digit protocol, sets the authorized flag and fills
                // NFe_dhRecibo.
                Assert.Matches("^[0-9]{15}$", (string)Sql("SELECT NFe_Protocolo FROM Faturamento_NotaFiscal WHERE Código = 551000001 AND NFe_stAutorizado AND NFe_dhRecibo <> ''"));
                Assert.Equal(Color.FromArgb(128, 255, 128), Cor(menu, 551000001));
            });
        }

        [Fact]
        public void Transmite_NFCe_com_QRCode_do_CSC()
        {
            // Rows 172 and 173 supply the CSC and its id. Below, the id appears as cIdToken and
            // the CSC is appended before hashing.
            NovoBanco("INSERT INTO CD_CONFIG_DEFINE VALUES (172, 'CSCDETESTE123'), (173, '000001')");
            NovaNota(651000003);
            Tela(() =>
            {
                Menu menu = AbreMenu();
                Seleciona(menu, 651000003);
                Clica(menu, "cmdEnvia");
                Assert.Contains("103 Lote recebido com sucesso", Publicado(menu));

                string qrcode = (string)Sql("SELECT ConteudoQrCode FROM Faturamento_NotaFiscal WHERE Código = 651000003");
                // Group 1 captures the parameters from chNFe through cIdToken, and group 2
                // captures the 40-hex-digit hash.
                Match partes = Regex.Match(qrcode, @"^https://www\.homologacao\.nfce\.fazenda\.sp\.gov\.br/.*\?(chNFe=" + Chave(651000003) + "&nVersao=100&tpAmb=2&cDest=98765432000110&.*&cIdToken=000001)&cHashQRCode=([0-9a-f]{40})$");
                Assert.True(partes.Success, qrcode);
                // The expected hash is the SHA-1 of group 1 followed directly by the CSC, as
                // lowercase hex: "chNFe=...&cIdToken=000001" plus "CSCDETESTE123".
                string hash = string.Concat(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(partes.Groups[1].Value + "CSCDETESTE123")).Select(b => b.ToString("x2")));
                Assert.Equal(hash, partes.Groups[2].Value);

                XmlDocument assinado = new XmlDocument();
                assinado.Load(Path.Combine(Pasta, "NFe", "651000003", Chave(651000003) + "-ass-nfe.xml"));
                // The signed XML must carry exactly the same QR text that was stored in the
                // database.
                Assert.Equal(qrcode, assinado.GetElementsByTagName("qrCode")[0].InnerText);
                string imagem = (string)Sql("SELECT NFC_QRcode FROM Faturamento_NotaFiscal WHERE Código = 651000003");
                // The stored image path may use backslashes, which are turned into slashes before
                // reading; the decoded image must be wider than 100 pixels.
                using (Bitmap figura = new Bitmap(new MemoryStream(File.ReadAllBytes(imagem.Replace('\\', '/')))))
                    Assert.True(figura.Width > 100);

                Seleciona(menu, 651000003);
                Clica(menu, "cmdConsulta");
                Assert.Equal(true, Sql("SELECT NFe_stAutorizado FROM Faturamento_NotaFiscal WHERE Código = 651000003"));
            });
        }

        [Fact]
        public void Consulta_mostra_rejeicao_e_recibo_desconhecido()
        {
            // 551000005 is marked as sent with a receipt the service does not know, so querying it
            // reports 106.
            NovoBanco("INSERT INTO Faturamento_NotaFiscal (Código, Nome, DataEmissao, NFe_Chave, NFe_AssinadoXML, NFe_stEnviado) VALUES (551000005, 'X', '" + Hoje + "', '" + Chave(551000005) + "', '359999999999999', 1)");
            NovaNota(551000004);
            // A mesma nota lançada de novo com outro código: a SEFAZ já tem a chave autorizada
            Sql("INSERT INTO Faturamento_NotaFiscal (Código, Nome, DataEmissao, NFe_Chave, NFe_ArquivoXML) SELECT 551000008, Nome, DataEmissao, NFe_Chave, NFe_ArquivoXML FROM Faturamento_NotaFiscal WHERE Código = 551000004");
            Directory.CreateDirectory(Path.Combine(Pasta, "NFe", "551000005"));
            Directory.CreateDirectory(Path.Combine(Pasta, "NFe", "551000008"));
            Tela(() =>
            {
                Menu menu = AbreMenu();
                Seleciona(menu, 551000004);
                Clica(menu, "cmdEnvia");
                Seleciona(menu, 551000004);
                Clica(menu, "cmdConsulta");
                Seleciona(menu, 551000008);
                Clica(menu, "cmdEnvia");
                // The duplicate 551000008 is rejected with 204 and the unknown receipt gets 106,
                // so only 551000004 ends up authorized.
                Seleciona(menu, 551000008, 551000005);
                Clica(menu, "cmdConsulta");
                Assert.Contains("204, Rejeicao: Duplicidade de NF-e", Publicado(menu));
                Assert.Contains("106, Reenviar Lote não localizado", Publicado(menu));
                Assert.Equal(1L, Sql("SELECT COUNT(*) FROM Faturamento_NotaFiscal WHERE NFe_stAutorizado"));
            });
        }

        [Fact]
        public void Testar_servico_mostra_ativo()
        {
            NovoBanco();
            string status = null;
            Tela(() =>
            {
                Menu menu = AbreMenu(janela =>
                {
                    // The status window's first label holds the service state; the callback
                    // captures it and then closes the window.
                    status = janela.Controls.OfType<Label>().First().Text;
                    janela.Close();
                });
                Clica(menu, "cmdStatus");
            });
            Assert.Equal("Serviço em operação", status);
            Assert.Empty(Mensagens);
        }

        [Fact]
        public void Modo_automatico_envia_e_consulta_as_NFCe_ate_ser_cancelado()
        {
            NovoBanco("INSERT INTO CD_CONFIG_DEFINE VALUES (172, 'CSCDETESTE123'), (173, '000001')");
            NovaNota(651000006);
            NovaNota(551000007);
            Tela(() =>
            {
                Menu menu = AbreMenu();
                // In this scenario cmdFechar turns on automatic mode rather than closing the menu,
                // as the visible groupAuto shows.
                Clica(menu, "cmdFechar");
                Assert.True(Campo<GroupBox>(menu, "groupAuto").Visible);
                // The loop polls for up to 30 seconds, pumping the message loop between 50 ms
                // sleeps so the timer's ticks run on this thread.
                DateTime limite = DateTime.Now.AddSeconds(30);
                while (Sql("SELECT NFe_stAutorizado FROM Faturamento_NotaFiscal WHERE Código = 651000006").Equals(false) && DateTime.Now < limite)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Equal(true, Sql("SELECT NFe_stAutorizado FROM Faturamento_NotaFiscal WHERE Código = 651000006"));
                // The NF-e 551000007 must remain unsent; in this scenario the automatic mode
                // handles only the NFC-e.
                Assert.Equal(false, Sql("SELECT NFe_stEnviado FROM Faturamento_NotaFiscal WHERE Código = 551000007"));

                // Cancelling the automatic mode stops timerAuto and hides groupAuto.
                Clica(menu, "cmdAutoCancela");
                Assert.False(Campo<System.Windows.Forms.Timer>(menu, "timerAuto").Enabled);
                Assert.False(Campo<GroupBox>(menu, "groupAuto").Visible);
            });
        }
    }
}
