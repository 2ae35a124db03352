using System.Configuration;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Cabeçalho nfeCabecMsg de cada web service.
    /// </summary>
    public class CabecalhoSefaz
    {
        public string cUF;
        public string versaoDados;
    }

    /// <summary>
    /// Cliente SOAP 1.2 de um web service da SEFAZ. O namespace da mensagem é o do WSDL do
    /// serviço (nome da classe) e o endereço vem do arquivo de configuração: a entrada com o
    /// nome completo da classe, ou a entrada "SefazPadrao".
    /// </summary>
    public class ClienteSefaz<TCabecalho> where TCabecalho : CabecalhoSefaz
    {
        public int Timeout = 100000;
        public X509CertificateCollection ClientCertificates = new X509CertificateCollection();
        public TCabecalho nfeCabecMsgValue;

        /// <summary>
        /// Envia a mensagem e devolve o elemento METODOResult da resposta.
        /// </summary>
        protected XmlNode Enviar(XmlNode nfeDadosMsg, [CallerMemberName] string metodo = "")
        {
            string ns = "http://www.portalfiscal.inf.br/nfe/wsdl/" + GetType().Name;
            string endereco = ConfigurationManager.AppSettings[GetType().FullName] ?? ConfigurationManager.AppSettings["SefazPadrao"];

            string envelope = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\">"
                + "<soap12:Header><nfeCabecMsg xmlns=\"" + ns + "\"><cUF>" + nfeCabecMsgValue.cUF + "</cUF><versaoDados>" + nfeCabecMsgValue.versaoDados + "</versaoDados></nfeCabecMsg></soap12:Header>"
                + "<soap12:Body><nfeDadosMsg xmlns=\"" + ns + "\">" + nfeDadosMsg.OuterXml + "</nfeDadosMsg></soap12:Body></soap12:Envelope>";
            byte[] corpo = Encoding.UTF8.GetBytes(envelope);

            HttpWebRequest pedido = (HttpWebRequest)WebRequest.Create(endereco);
            pedido.Method = "POST";
            pedido.ContentType = "application/soap+xml; charset=utf-8; action=\"" + ns + "/" + metodo + "\"";
            pedido.Timeout = Timeout;
            pedido.ClientCertificates = ClientCertificates;
            using (Stream saida = pedido.GetRequestStream())
                saida.Write(corpo, 0, corpo.Length);

            XmlDocument resposta = new XmlDocument();
            using (WebResponse retorno = pedido.GetResponse())
            using (Stream entrada = retorno.GetResponseStream())
                resposta.Load(entrada);
            return resposta.GetElementsByTagName(metodo + "Result", ns)[0];
        }
    }
}
