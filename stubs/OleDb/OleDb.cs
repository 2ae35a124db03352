// Substituto do provedor Jet OLE DB (Microsoft Access), que não roda fora do Windows.
// Só as classes e membros de System.Data.OleDb que o programa chama, compilados no próprio
// programa no lugar das do framework; o trabalho é repassado ao SQLite (Mono.Data.Sqlite).
// O arquivo do "Data Source" da string de conexão é o banco SQLite, e o SQL do Jet é
// traduzido (Jet.Traduz) antes de cada execução.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbException : Exception
    {
        public OleDbException(Exception erro) : base(erro.Message, erro) { }
    }

    public class OleDbConnection : IDisposable
    {
        internal SqliteConnection Sqlite;

        public OleDbConnection(string conexao)
        {
            Match arquivo = Regex.Match(conexao, @"Data Source\s*=\s*'?([^';]*)'?", RegexOptions.IgnoreCase);
            string caminho = arquivo.Groups[1].Value.Replace('\\', Path.DirectorySeparatorChar);
            Sqlite = new SqliteConnection("Data Source=" + caminho + ";FailIfMissing=True");
        }

        public ConnectionState State { get { return Sqlite.State; } }

        public void Open() { Jet.Executa(() => { Sqlite.Open(); return null; }); }
        public void Close() { Sqlite.Close(); }
        public void Dispose() { Sqlite.Dispose(); }

        public OleDbCommand CreateCommand() { return new OleDbCommand(this); }
    }

    public class OleDbCommand : IDisposable
    {
        internal SqliteCommand Sqlite;
        public string CommandText { get; set; }

        public OleDbParameterCollection Parameters;

        internal OleDbCommand(OleDbConnection conexao)
        {
            Sqlite = conexao.Sqlite.CreateCommand();
            Parameters = new OleDbParameterCollection(Sqlite.Parameters);
        }

        internal SqliteCommand Prepara()
        {
            Sqlite.CommandText = Jet.Traduz(CommandText);
            return Sqlite;
        }

        public int ExecuteNonQuery() { return (int)Jet.Executa(() => Prepara().ExecuteNonQuery()); }
        public object ExecuteScalar() { return Jet.Executa(() => Prepara().ExecuteScalar()); }
        public void Dispose() { Sqlite.Dispose(); }
    }

    /// <summary>
    /// Como no OLE DB, cada parâmetro vale pela sua posição (?) no SQL e o nome não conta.
    /// </summary>
    public class OleDbParameterCollection
    {
        private SqliteParameterCollection Sqlite;

        internal OleDbParameterCollection(SqliteParameterCollection parametros) { Sqlite = parametros; }

        public void AddWithValue(string nome, object valor) { Sqlite.AddWithValue("@p" + Sqlite.Count, valor); }
    }

    public class OleDbDataAdapter : IDisposable
    {
        internal SqliteDataAdapter Sqlite;
        private OleDbCommand Comando;

        public OleDbDataAdapter(OleDbCommand comando)
        {
            Comando = comando;
            Sqlite = new SqliteDataAdapter(comando.Sqlite);
        }

        public int Fill(DataSet ds) { return (int)Jet.Executa(() => { Comando.Prepara(); return Sqlite.Fill(ds); }); }
        public int Update(DataTable tabela) { return (int)Jet.Executa(() => Sqlite.Update(tabela)); }
        public void Dispose() { Sqlite.Dispose(); }
    }

    public class OleDbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adaptador) { new SqliteCommandBuilder(adaptador.Sqlite); }
    }

    /// <summary>
    /// Tradução do dialeto do Jet para o SQLite, fora dos textos entre aspas: datas #m/d/aaaa#,
    /// "&amp;" que junta textos, parâmetros "?", UPDATE com INNER JOIN e colunas qualificadas no SET.
    /// </summary>
    static class Jet
    {
        internal static object Executa(Func<object> acao)
        {
            try { return acao(); }
            catch (SqliteException e) { throw new OleDbException(e); }
        }

        internal static string Traduz(string sql)
        {
            List<string> textos = new List<string>();
            string s = Regex.Replace(sql, "'(?:[^']|'')*'", m => { textos.Add(m.Value); return "\u0001" + (textos.Count - 1) + "\u0001"; });

            s = Regex.Replace(s, @"#(\d{1,2})/(\d{1,2})/(\d{4})#", m =>
                "'" + m.Groups[3].Value + "-" + m.Groups[1].Value.PadLeft(2, '0') + "-" + m.Groups[2].Value.PadLeft(2, '0') + "'");
            s = s.Replace("&", "||");
            int posicao = 0;
            s = Regex.Replace(s, @"\?", m => "@p" + posicao++);

            Match j = Regex.Match(s, @"^\s*UPDATE\s+(\w+)\s+INNER\s+JOIN\s+(\w+)\s+ON\s+(.+?)\s+SET\s+(.+?)(?:\s+WHERE\s+(.+?))?;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (j.Success)
            {
                string alvo = Regex.Match(j.Groups[4].Value, @"(\w+)\.").Groups[1].Value;
                string outra = alvo == j.Groups[1].Value ? j.Groups[2].Value : j.Groups[1].Value;
                string onde = "(" + j.Groups[3].Value + ")" + (j.Groups[5].Success ? " AND (" + j.Groups[5].Value + ")" : "");
                s = "UPDATE " + alvo + " SET " + j.Groups[4].Value + " FROM " + outra + " WHERE " + onde;
            }

            Match u = Regex.Match(s, @"^(\s*UPDATE\s+\w+\s+SET\s+)(.+?)(\s+FROM\s+.*|\s+WHERE\s+.*|;?\s*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (u.Success)
                s = u.Groups[1].Value + Regex.Replace(u.Groups[2].Value, @"\b\w+\.(?=\w+\s*=)", "") + u.Groups[3].Value;

            return Regex.Replace(s, "\u0001(\\d+)\u0001", m => textos[int.Parse(m.Groups[1].Value)]);
        }
    }
}
