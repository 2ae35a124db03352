/*
 * Reads saved response XML files into plain classes. Resposta.Load opens the file and takes the
 * first element with the given local name in the NS namespace, wherever it is nested. It then
 * hands that node to an XmlSerializer for T. Each response class has a static Load that passes the
 * element name matching its own XmlRoot, so the root attribute and that string must change
 * together.
 */
using System.Xml;
using System.Xml.Serialization;

namespace NFe3
{
    /// <summary>
    /// Lê o elemento de resposta gravado (dentro do METODOResult) no tipo pedido.
    /// </summary>
    static class Resposta
    {
        public const string NS = "http://www.portalfiscal.inf.br/nfe";

        public static T Load<T>(string arquivo, string elemento)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(arquivo);
            // Only the first match in document order is used; later elements of the same name are
            // ignored.
            XmlNode no = doc.GetElementsByTagName(elemento, NS)[0];
            return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(no));
        }
    }

    [XmlRoot("retEnviNFe", Namespace = Resposta.NS)]
    public class TRetEnviNFe
    {
        public string cStat;
        public string xMotivo;
        public TRetEnviNFeInfRec infRec;

        public static TRetEnviNFe Load(string arquivo) { return Resposta.Load<TRetEnviNFe>(arquivo, "retEnviNFe"); }
    }

    [XmlType(Namespace = Resposta.NS)]
    public class TRetEnviNFeInfRec
    {
        public string nRec;
    }

    [XmlRoot("retConsReciNFe", Namespace = Resposta.NS)]
    public class TRetConsReciNFe
    {
        public string cStat;
        public string xMotivo;
        /// <summary>
        /// XmlElement on the array maps each repeated protNFe child directly into it, with no
        /// wrapping container element expected.
        /// </summary>
        [XmlElement("protNFe")]
        public TProtNFe[] protNFe;

        public static TRetConsReciNFe Load(string arquivo) { return Resposta.Load<TRetConsReciNFe>(arquivo, "retConsReciNFe"); }
    }

    [XmlType(Namespace = Resposta.NS)]
    public class TProtNFe
    {
        public TProtNFeInfProt infProt;
    }

    [XmlType(Namespace = Resposta.NS)]
    public class TProtNFeInfProt
    {
        public string dhRecbto;
        public string nProt;
        public string digVal;
        public string cStat;
        public string xMotivo;
    }

    [XmlRoot("retConsStatServ", Namespace = Resposta.NS)]
    public class TRetConsStatServ
    {
        public string cStat;
        public string xMotivo;

        public static TRetConsStatServ Load(string arquivo) { return Resposta.Load<TRetConsStatServ>(arquivo, "retConsStatServ"); }
    }
}
