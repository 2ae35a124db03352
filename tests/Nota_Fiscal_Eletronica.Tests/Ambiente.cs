using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Nota_Fiscal_Eletronica.Tests
{
    /// <summary>
    /// Banco, pastas e janelas dos testes: o programa roda como o usuário o roda, com o banco
    /// feito do esquema e as janelas modais respondidas por um timer.
    /// </summary>
    static class Ambiente
    {
        public static string Pasta { get { return Application.StartupPath; } }
        public static string Banco { get { return Path.Combine(Pasta, "siem.mdb"); } }
        public static string Hoje { get { return DateTime.Today.ToString("yyyy-MM-dd"); } }

        public static List<string> Mensagens = new List<string>();

        static Ambiente()
        {
            // O substituto da SEFAZ no endereço da configuração dos testes
            new Sefaz.ServidorSefaz().Inicia(18085);
        }
        public static DialogResult RespostaMensagem = DialogResult.OK;
        /// <summary>
        /// Respostas das próximas caixas de mensagem, em ordem; acabadas, vale RespostaMensagem.
        /// </summary>
        public static Queue<DialogResult> Respostas = new Queue<DialogResult>();

        /// <summary>
        /// Banco novo do esquema: empresa em SP, homologação, certificado A1 de teste; pasta NFe vazia.
        /// </summary>
        public static void NovoBanco(params string[] comandos)
        {
            if (File.Exists(Banco)) File.Delete(Banco);
            if (Directory.Exists(Path.Combine(Pasta, "NFe"))) Directory.Delete(Path.Combine(Pasta, "NFe"), true);
            Directory.CreateDirectory(Path.Combine(Pasta, "NFe"));
            Sql(File.ReadAllText(Path.Combine(Pasta, "siem.sql")));
            Sql("INSERT INTO Cad_Cidade VALUES (1, 'São Paulo', '3550308'); INSERT INTO Cd_Empresa VALUES (1, 'EMPRESA TESTE LTDA', 1);"
                + "INSERT INTO CD_Configura VALUES ('2'); INSERT INTO CD_CONFIG_DEFINE VALUES (164, '2'), (165, '" + Path.Combine(Pasta, "Dados", "teste.pfx") + "'), (166, '1234');");
            foreach (string comando in comandos) Sql(comando);
            Mensagens.Clear();
            RespostaMensagem = DialogResult.OK;
            Respostas.Clear();
        }

        /// <summary>
        /// Chave de acesso da nota de teste: SP, CNPJ 12345678000195, série 1, número do código.
        /// </summary>
        public static string Chave(long codigo)
        {
            return "352612" + "12345678000195" + codigo.ToString().Substring(0, 2) + "001" + (codigo % 1000000).ToString("D9") + "1" + "00000001" + "0";
        }

        /// <summary>
        /// Nota ainda não enviada: o XML gerado pelo faturamento na pasta da nota e a linha no banco.
        /// </summary>
        public static void NovaNota(long codigo, string xProd = "PRODUTO TESTE")
        {
            string pasta = Path.Combine(Pasta, "NFe", codigo.ToString());
            Directory.CreateDirectory(pasta);
            string arquivo = Path.Combine(pasta, "nota.xml");
            File.WriteAllText(arquivo, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<NFe xmlns=\"http://www.portalfiscal.inf.br/nfe\">\n  <infNFe Id=\"NFe" + Chave(codigo) + "\" versao=\"3.10\">"
                + "<ide><cUF>35</cUF><mod>" + codigo.ToString().Substring(0, 2) + "</mod><serie>1</serie><nNF>" + codigo % 1000000 + "</nNF><dhEmi>2026-12-13T10:00:00-03:00</dhEmi><tpAmb>2</tpAmb></ide>"
                + "<emit><CNPJ>12345678000195</CNPJ><xNome>EMPRESA TESTE LTDA</xNome></emit><dest><CNPJ>98765432000110</CNPJ><xNome>CLIENTE EXEMPLO</xNome></dest>"
                + "<det nItem=\"1\"><prod><cProd>001</cProd><xProd>" + xProd + "</xProd><qCom>2.0000</qCom><vUnCom>5.00</vUnCom><vProd>10.00</vProd></prod></det>"
                + "<total><ICMSTot><vICMS>0.00</vICMS><vNF>10.00</vNF></ICMSTot></total></infNFe>\n</NFe>\n");
            Sql("INSERT INTO Faturamento_NotaFiscal (Código, Cliente, Nome, NaturezaUF, NaturezaOp, DataEmissao, NFe_Chave, NFe_ArquivoXML) VALUES ("
                + codigo + ", 1, 'CLIENTE EXEMPLO', '5', '102', '" + Hoje + "', '" + Chave(codigo) + "', '" + arquivo + "')");
        }

        /// <summary>
        /// Transmite e consulta a nota pelo Menu, como o usuário: ela fica autorizada na SEFAZ.
        /// </summary>
        public static void Autoriza(Menu menu, long nota)
        {
            Seleciona(menu, nota);
            Clica(menu, "cmdEnvia");
            Seleciona(menu, nota);
            Clica(menu, "cmdConsulta");
        }

        /// <summary>
        /// O texto publicado na janela de mensagens do Menu.
        /// </summary>
        public static string Publicado(Menu menu)
        {
            return Campo<TextBox>(menu.Mensagem, "txtMensagem").Text;
        }

        public static object Sql(string sql)
        {
            using (SqliteConnection conexao = new SqliteConnection("Data Source=" + Banco))
            {
                conexao.Open();
                SqliteCommand comando = conexao.CreateCommand();
                comando.CommandText = sql;
                return comando.ExecuteScalar();
            }
        }

        /// <summary>
        /// Roda o corpo numa thread STA, como o programa, e repassa a falha ao teste.
        /// </summary>
        public static void Tela(Action corpo)
        {
            Exception erro = null;
            Thread tela = new Thread(() => { try { corpo(); } catch (Exception e) { erro = e; } finally { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose(); } });
            tela.SetApartmentState(ApartmentState.STA);
            tela.Start();
            tela.Join();
            if (erro != null) ExceptionDispatchInfo.Capture(erro).Throw();
        }

        /// <summary>
        /// Responde cada janela modal que se abrir: as caixas de mensagem guardam o texto em
        /// Mensagens e fecham com RespostaMensagem; as outras vão para o tratador.
        /// </summary>
        public static void Responde(Action<Form> tratador)
        {
            HashSet<Form> vistas = new HashSet<Form>();
            System.Windows.Forms.Timer vigia = new System.Windows.Forms.Timer();
            vigia.Interval = 50;
            vigia.Tick += delegate
            {
                foreach (Form janela in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!janela.Modal || !janela.Visible || !vistas.Add(janela)) continue;
                    FieldInfo texto = janela.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (texto != null)
                    {
                        Mensagens.Add((string)texto.GetValue(janela));
                        janela.DialogResult = Respostas.Count > 0 ? Respostas.Dequeue() : RespostaMensagem;
                    }
                    else
                        // Fora do Tick: o timer não dispara de novo enquanto o Tick não termina,
                        // e o tratador pode abrir outras janelas modais.
                        janela.BeginInvoke(tratador, janela);
                }
            };
            vigia.Start();
        }

        /// <summary>
        /// Abre o Menu como o programa: Load com a escolha do servidor (o da configuração, ou o
        /// servidor dado, escolhido na lista).
        /// </summary>
        public static Menu AbreMenu(Action<Form> tratador = null, string servidor = null)
        {
            Responde(janela =>
            {
                if (janela is Escolhe_Certificado)
                {
                    if (servidor != null) Campo<ComboBox>(janela, "cboServidor").SelectedItem = servidor;
                    janela.AcceptButton.PerformClick();
                }
                else if (tratador != null) tratador(janela);
            });
            Menu menu = new Menu(false);
            menu.Show();
            return menu;
        }

        public static T Campo<T>(object objeto, string nome)
        {
            return (T)objeto.GetType().GetField(nome, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(objeto);
        }

        public static void Clica(object objeto, string botao)
        {
            Campo<Button>(objeto, botao).PerformClick();
        }

        /// <summary>
        /// Seleciona na lista do Menu as linhas das notas dadas; a primeira fica como linha atual.
        /// </summary>
        public static void Seleciona(Menu menu, params long[] notas)
        {
            DataGridView lista = Campo<DataGridView>(menu, "listNota");
            DataGridViewRow[] linhas = lista.Rows.Cast<DataGridViewRow>().Where(l => notas.Contains(Convert.ToInt64(l.Cells[0].Value))).ToArray();
            // Como o clique do usuário: a linha atual habilita os botões de acordo com a nota
            lista.CurrentCell = linhas[0].Cells[0];
            foreach (DataGridViewRow linha in lista.Rows)
                linha.Selected = linhas.Contains(linha);
        }
    }
}
