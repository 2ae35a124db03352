/*
 * Runs SQL against an OLE DB data source. The caller sets strConexao and strSelecao, and for most
 * methods Parametros, then calls one method. Get_DS fills a DataSet through an adapter kept in a
 * field, and Get_DV wraps that DataSet's first table in a filtered, sorted DataView. Set_DS writes
 * a changed table back through the adapter, command and connection left by the last Get_DS on the
 * same instance, so Get_DS must run first. Exec_SQL runs a statement that returns no rows, and the
 * three Exec_MAX methods read one scalar as Int64, string or double, closing the connection
 * afterwards.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    class DadosAccess
    {
        /// <summary>
        /// Get_DS and each Exec method replace the connection and command, but only Get_DS replaces
        /// the adapter that Set_DS later uses.
        /// </summary>
        OleDbConnection Conexao;

        //definicao do comando (string sql)
        OleDbCommand Comando;

        //definicao do adaptador e obtencao do conjunto de registros
        OleDbDataAdapter Adaptador;

        /// <summary>
        /// strConexao is an OLE DB connection string, and strSelecao is the SQL text that every
        /// method runs.
        /// </summary>
        public String strConexao = "";
        public String strSelecao = "";
        // Valores dos parâmetros (?) do comando, na ordem em que aparecem em strSelecao.
        public object[] Parametros = new object[0];

        public DadosAccess()
        {
        }

        public DataSet Get_DS()
        {
            try
            {
                Conexao = new OleDbConnection(strConexao);
                Comando = Conexao.CreateCommand();
                Comando.CommandText = strSelecao;
                // OLE DB binds parameters by position, not by name, so the "?" name is ignored and
                // the order of Parametros must match the placeholders.
                foreach (object valor in Parametros) Comando.Parameters.AddWithValue("?", valor);
                Adaptador = new OleDbDataAdapter(Comando);
                DataSet MeuDS = new DataSet();
                // Fill opens the closed connection itself and closes it again when it finishes.
                Adaptador.Fill(MeuDS);
                return MeuDS;
            }
            catch (OleDbException e)
            {
                MessageBox.Show(e.Message);
                // An OLE DB failure returns a DataSet with no tables, which Get_DV then reports as
                // an error; other exceptions are thrown to the caller.
                return new DataSet();
            }
        }

        public DataView Get_DV(String filtro, String ordem)
        {
            try {
                // Any failure, including a data set with no tables or an invalid filter or sort
                // expression, shows the message and returns null.
                return new DataView(Get_DS().Tables[0],
                    filtro, ordem, DataViewRowState.CurrentRows);
            }
            catch (Exception e) {
                MessageBox.Show(e.Message);
                return null;    
            }
        }

        public String Set_DS(DataTable Tab)
        {
            try
            {
                // The builder attaches to the adapter and generates INSERT, UPDATE and DELETE
                // commands from its select, which needs a primary key or unique column in the
                // result.
                OleDbCommandBuilder construtor_comandos =
                    new OleDbCommandBuilder(Adaptador);
                // Only rows whose RowState is Added, Modified or Deleted are sent to the database.
                Adaptador.Update(Tab);
                // These objects are disposed only on success; after an OleDbException they stay as
                // they were.
                Adaptador.Dispose();
                Comando.Dispose();
                Conexao.Dispose();
                return "Salvo com sucesso";
            }
            catch (OleDbException e)
            {
                return e.Message;
            }
        }

        public String Exec_SQL()
        {
            try
            {
                Conexao = new OleDbConnection(strConexao);
                Comando = Conexao.CreateCommand();
                Comando.CommandText = strSelecao;
                foreach (object valor in Parametros) Comando.Parameters.AddWithValue("?", valor);
                if (Conexao.State != ConnectionState.Open)
                {
                    Conexao.Open();
                }
                if (Conexao.State == ConnectionState.Open)
                {
                    // The affected-row count is discarded, so "OK" means only that no
                    // OleDbException occurred.
                    Comando.ExecuteNonQuery();
                }
                return "OK";
            }
            catch (OleDbException e)
            {
                return e.Message;
            }
            finally
            {
                // The finally block closes the connection on success and after an error alike;
                // closing a connection that never opened does nothing.
                if (Conexao != null) Conexao.Close();
            }
        }

        public Int64 Exec_MAX()
        {
            try
            {
                Int64 resultado = 0;
                Conexao = new OleDbConnection(strConexao);
                Comando = Conexao.CreateCommand();
                Comando.CommandText = strSelecao;
                foreach (object valor in Parametros) Comando.Parameters.AddWithValue("?", valor);
                if (Conexao.State != ConnectionState.Open)
                {
                    Conexao.Open();
                }
                if (Conexao.State == ConnectionState.Open)
                {
                    object scalar = Comando.ExecuteScalar();
                    // ExecuteScalar gives null when no row comes back and DBNull for a MAX over no
                    // rows; DBNull prints as empty text, so TryParse fails and resultado is 0. A
                    // scalar of 42 prints as "42" and parses to 42.
                    if (scalar != null)
                    {
                        Int64.TryParse(scalar.ToString(), out resultado);
                    }
                }
                return resultado;
            }
            catch (Exception e)
            {
                // Any exception, not only an OLE DB one, is shown here, and the method returns 0.
                MessageBox.Show(e.Message);
                return 0;
            }
            finally
            {
                if (Conexao != null) Conexao.Close();
            }
        }

        public String Exec_MAX_String()
        {
            try
            {
                String resultado = "";
                Conexao = new OleDbConnection(strConexao);
                Comando = Conexao.CreateCommand();
                Comando.CommandText = strSelecao;
                if (Conexao.State != ConnectionState.Open)
                {
                    Conexao.Open();
                }
                if (Conexao.State == ConnectionState.Open)
                {
                    object scalar = Comando.ExecuteScalar();
                    if (scalar != null)
                    {
                        resultado = (String)Convert.ChangeType(scalar, typeof(String), null);
                        if (String.IsNullOrEmpty(resultado))
                            resultado = "";
                    }
                    else
                    {
                        // An empty result set yields an empty string rather than null.
                        resultado = "";
                    }
                }
                return resultado;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                return "";
            }
            finally
            {
                if (Conexao != null) Conexao.Close();
            }
        }

        public double Exec_MAX_Double()
        {
            try
            {
                double resultado = 0;
                Conexao = new OleDbConnection(strConexao);
                Comando = Conexao.CreateCommand();
                Comando.CommandText = strSelecao;
                if (Conexao.State != ConnectionState.Open)
                {
                    Conexao.Open();
                }
                if (Conexao.State == ConnectionState.Open)
                {
                    object scalar = Comando.ExecuteScalar();
                    if (scalar != null)
                    {
                        // ToString and TryParse both use the current culture, so the decimal
                        // separator matches. A DBNull or unparseable value leaves resultado at 0.
                        double.TryParse(scalar.ToString(), out resultado);
                    }
                }
                return resultado;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                // Any exception is shown, and the method returns 0, the same value as an empty
                // result.
                return 0;
            }
            finally
            {
                if (Conexao != null) Conexao.Close();
            }
        }


    }
}
