/*
 * Tests the invoice list in the main menu: which seeded notes it shows and in what order, row
 * colours and counters, client and date filters, the server chosen for transmission, signing
 * through a named crypto provider, and the questions asked on close. Notes are inserted with the
 * shared Nota prefix, whose column order gives each value tuple its meaning. Codigos reads the
 * first cell of each grid row so the shown order can be compared as numbers. The provider test
 * installs a certificate and two persisted RSA keys before opening the menu, and removes them all
 * in its finally block.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Xunit;
using static Nota_Fiscal_Eletronica.Tests.Ambiente;

namespace Nota_Fiscal_Eletronica.Tests
{
    public class ListaTests
    {
        /// <summary>
        /// Tuples must follow this column list: code, client, name, nature UF, nature op, issue
        /// date, key, XML file, receipt, sent flag, protocol, authorized flag and cancelled flag.
        /// </summary>
        const string Nota = "INSERT INTO Faturamento_NotaFiscal (Código, Cliente, Nome, NaturezaUF, NaturezaOp, DataEmissao, NFe_Chave, NFe_ArquivoXML, NFe_AssinadoXML, NFe_stEnviado, NFe_Protocolo, NFe_stAutorizado, Cancelado) VALUES ";

        static long[] Codigos(Menu menu)
        {
            // Convert.ToInt64 accepts whatever numeric or string type the cell holds, so the codes
            // compare as long.
            return Campo<DataGridView>(menu, "listNota").Rows.Cast<DataGridViewRow>().Select(l => Convert.ToInt64(l.Cells[0].Value)).ToArray();
        }

        [Fact]
        public void Inicio_lista_as_notas_de_hoje_com_cor_e_contadores()
        {
            // Five notes, one per state. 551000001 is unsent; 551000002 is sent with a receipt but
            // not authorized; 551000003 is authorized. 651000004 is authorized and cancelled, and
            // 551000005 is dated yesterday.
            NovoBanco(Nota + "(551000001, 1, 'ANA', '5', '102', '" + Hoje + "', 'k1', 'a.xml', NULL, 0, NULL, 0, 0),"
                + "(551000002, 1, 'ANA', '5', '102', '" + Hoje + "', 'k2', 'a.xml', '351000000000002', 1, NULL, 0, 0),"
                + "(551000003, 1, 'ANA', '5', '102', '" + Hoje + "', 'k3', 'a.xml', '351000000000003', 1, '135000000000003', 1, 0),"
                + "(651000004, 1, 'ANA', '5', '102', '" + Hoje + "', 'k4', 'a.xml', '351000000000004', 1, '135000000000004', 1, 1),"
                + "(551000005, 1, 'ANA', '5', '102', '" + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd") + "', 'k5', 'a.xml', NULL, 0, NULL, 0, 0)");
            Tela(() =>
            {
                Menu menu = AbreMenu();
                DataGridView lista = Campo<DataGridView>(menu, "listNota");
                // Only today's four appear, in descending code order; yesterday's 551000005 is
                // left out.
                Assert.Equal(new long[] { 651000004, 551000003, 551000002, 551000001 }, Codigos(menu));
                // Cell 15 colours follow the states in row order: cancelled (255,255,128),
                // authorized (128,255,128), sent awaiting authorization (255,192,128) and unsent
                // (255,192,192).
                Assert.Equal(new[] { Color.FromArgb(255, 255, 128), Color.FromArgb(128, 255, 128), Color.FromArgb(255, 192, 128), Color.FromArgb(255, 192, 192) },
                    lista.Rows.Cast<DataGridViewRow>().Select(l => l.Cells[15].Style.BackColor).ToArray());
                // Nature UF '5' and op '102' are shown joined as "5.102".
                Assert.Equal("5.102", lista.Rows[0].Cells[2].Value);
                // Each counter is 1 because each state has exactly one note dated today;
                // yesterday's unsent note is not counted.
                Assert.Equal(new[] { "Não enviadas: 1", "Falta autorizar: 1", "Notas prontas: 1", "Canceladas: 1" },
                    new[] { "L1", "L2", "L3", "L4" }.Select(l => Campo<Label>(menu, l).Text).ToArray());
                Assert.Empty(Mensagens);
            });
        }

        [Fact]
        public void Servidor_escolhido_na_lista_e_o_da_transmissao()
        {
            NovoBanco("UPDATE CD_Configura SET NFE_AMBIENTE = '1'");
            foreach (string servidor in new[] { "SVRS", "SVAN" })
            {
                Tela(() =>
                {
                    // The Servidor field is fetched as object and RetornaServ is invoked through
                    // reflection, so the test depends only on the method name. The result must
                    // equal the server name passed to AbreMenu.
                    object escolhido = Campo<object>(AbreMenu(null, servidor), "Servidor");
                    Assert.Equal(servidor, escolhido.GetType().GetMethod("RetornaServ").Invoke(escolhido, null));
                });
            }
        }

        [Fact]
        public void Inicio_com_a_chave_do_provedor_A3_assina_e_transmite()
        {
            // O "token": a chave do certificado de teste no contêiner padrão do provedor, e o
            // certificado no repositório "My" do usuário, com a chave no contêiner que o Mono
            // lhe dá (o que faz o certmgr -importKey)
            X509Certificate2 teste = new X509Certificate2(Path.Combine(Pasta, "Dados", "teste.pfx"), "1234", X509KeyStorageFlags.Exportable);
            X509Certificate2 publico = new X509Certificate2(teste.RawData);
            // Provider type 1 with its default container, under the same provider name that
            // configuration row 168 stores below.
            CspParameters provedor = new CspParameters(1);
            provedor.ProviderName = "Token de teste";
            provedor.Flags = CspProviderFlags.UseDefaultKeyContainer;
            CspParameters doRepositorio = new CspParameters();
            doRepositorio.KeyContainerName = Mono.Security.Cryptography.CryptoConvert.ToHex(new Mono.Security.X509.X509Certificate(teste.RawData).Hash);
            GuardaChave(provedor, teste);
            GuardaChave(doRepositorio, teste);
            X509Store repositorio = new X509Store("My", StoreLocation.CurrentUser);
            repositorio.Open(OpenFlags.ReadWrite);
            repositorio.Add(publico);
            // The finally block removes the certificate and both keys even when an assertion
            // fails, so later tests do not find them installed.
            try
            {
                // These configuration values name the test provider. With them, the menu must open
                // without any message and authorization must publish a protocol.
                NovoBanco("UPDATE CD_CONFIG_DEFINE SET RESULTADO = '3' WHERE CAMPO = 164", "INSERT INTO CD_CONFIG_DEFINE VALUES (167, '1'), (168, 'Token de teste')");
                NovaNota(551000017);
                Tela(() =>
                {
                    Menu menu = AbreMenu();
                    Assert.Empty(Mensagens);
                    Autoriza(menu, 551000017);
                    Assert.Contains("AUTORIZADO! Protocolo: ", Publicado(menu));
                });
            }
            finally
            {
                repositorio.Remove(publico);
                repositorio.Close();
                ApagaChave(provedor);
                ApagaChave(doRepositorio);
            }
        }

        /// <summary>
        /// Any leftover key is deleted first, then the full private parameters of the certificate
        /// are imported and persisted in the container.
        /// </summary>
        static void GuardaChave(CspParameters conteiner, X509Certificate2 certificado)
        {
            ApagaChave(conteiner);
            RSACryptoServiceProvider chave = new RSACryptoServiceProvider(conteiner);
            chave.ImportParameters(((RSA)certificado.PrivateKey).ExportParameters(true));
            chave.PersistKeyInCsp = true;
        }

        /// <summary>
        /// Opening the container and clearing it with PersistKeyInCsp false deletes the stored key.
        /// If the container is empty, the constructor generates a key, which is discarded the same
        /// way.
        /// </summary>
        static void ApagaChave(CspParameters conteiner)
        {
            RSACryptoServiceProvider chave = new RSACryptoServiceProvider(conteiner);
            chave.PersistKeyInCsp = false;
            chave.Clear();
        }

        [Fact]
        public void Cliente_e_periodo_filtram_a_lista()
        {
            string ontem = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // Clients 1 and 2 have notes today, and client 2 has another note yesterday.
            NovoBanco(Nota + "(551000001, 1, 'ANA COMPRADORA', '5', '102', '" + Hoje + "', 'k1', 'a.xml', NULL, 0, NULL, 0, 0),"
                + "(551000002, 2, 'BRUNO CLIENTE', '5', '102', '" + Hoje + "', 'k2', 'a.xml', NULL, 0, NULL, 0, 0),"
                + "(551000003, 2, 'BRUNO CLIENTE', '5', '102', '" + ontem + "', 'k3', 'a.xml', NULL, 0, NULL, 0, 0)");
            Tela(() =>
            {
                Menu menu = AbreMenu();
                Assert.Equal(new long[] { 551000002, 551000001 }, Codigos(menu));

                // Digits filter by client code, leaving only client 2's note from today.
                Campo<TextBox>(menu, "txtCliente").Text = "2";
                Clica(menu, "btLocalizar");
                Assert.Equal(new long[] { 551000002 }, Codigos(menu));

                // The asterisk acts as a wildcard on the name, and the match ignores case: "an*ra"
                // finds "ANA COMPRADORA" but not "BRUNO CLIENTE".
                Campo<TextBox>(menu, "txtCliente").Text = "an*ra";
                Clica(menu, "btLocalizar");
                Assert.Equal(new long[] { 551000001 }, Codigos(menu));

                Campo<TextBox>(menu, "txtCliente").Text = "";
                // Changing Data1 refreshes the list without btLocalizar and widens the range to
                // include yesterday. Setting Data2 to yesterday then narrows the range to that day
                // alone.
                Campo<DateTimePicker>(menu, "Data1").Value = DateTime.Today.AddDays(-1);
                Assert.Equal(new long[] { 551000003, 551000002, 551000001 }, Codigos(menu));
                Campo<DateTimePicker>(menu, "Data2").Value = DateTime.Today.AddDays(-1);
                Assert.Equal(new long[] { 551000003 }, Codigos(menu));
                Assert.Empty(Mensagens);
            });
        }
    
        [Fact]
        public void Fechar_com_notas_pendentes_pergunta_antes()
        {
            NovoBanco(Nota + "(551000001, 1, 'ANA', '5', '102', '" + Hoje + "', 'k1', 'a.xml', NULL, 0, NULL, 0, 0)");
            string[] perguntas = { "ATENÇÃO PARA AS PENDÊNCIAS" + Environment.NewLine + Environment.NewLine + "Existem notas fiscal não enviadas ou não consultadas, deseja sair do gerenciador sem concluir?",
                "Deseja realmente fechar esta aplicativo?" };
            Tela(() =>
            {
                Menu menu = AbreMenu();
                // Não às pendências fica aberto, mesmo com Sim à segunda pergunta
                RespostaMensagem = DialogResult.No;
                Respostas.Enqueue(DialogResult.No);
                Respostas.Enqueue(DialogResult.Yes);
                menu.Close();
                // Answering No to the pending-notes question keeps the menu open and visible, and
                // both questions were still asked.
                Assert.False(menu.IsDisposed || !menu.Visible);
                Assert.Equal(perguntas, Mensagens);

                // Sim, Sim fecha sem perguntar de novo (se as perguntas voltarem, o Não as encerra)
                Mensagens.Clear();
                Respostas.Enqueue(DialogResult.Yes);
                Respostas.Enqueue(DialogResult.Yes);
                menu.Close();
                // Two Yes answers dispose the menu after the same two questions.
                Assert.True(menu.IsDisposed);
                Assert.Equal(perguntas, Mensagens);
            });
        }
    }
}
