using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Nota_Fiscal_Eletronica
{
    class Validacao
    {
        /// <summary>
        /// Valida o arquivo XML pelo esquema XSD: devolve vazio quando é válido, as mensagens de
        /// validação quando não é, ou "NotFound" quando um dos arquivos não existe.
        /// </summary>
        public string validaXML(string arquivo, string esquema)
        {
            arquivo = arquivo.Replace('\\', Path.DirectorySeparatorChar);
            esquema = esquema.Replace('\\', Path.DirectorySeparatorChar);
            if (!File.Exists(arquivo) || !File.Exists(esquema))
                return "NotFound";

            string erros = "";
            XmlReaderSettings configuracao = new XmlReaderSettings();
            configuracao.ValidationType = ValidationType.Schema;
            configuracao.Schemas.Add(null, esquema);
            configuracao.ValidationEventHandler += delegate (object sender, ValidationEventArgs e)
            {
                erros = erros + e.Message + Environment.NewLine;
            };
            try
            {
                using (XmlReader leitor = XmlReader.Create(arquivo, configuracao))
                {
                    while (leitor.Read()) { }
                }
            }
            catch (XmlException e)
            {
                erros = erros + e.Message + Environment.NewLine;
            }
            return erros;
        }
    }
}
