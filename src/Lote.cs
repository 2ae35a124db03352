/*
 * Wraps the first element of one XML file in a batch envelope and writes that envelope to a file
 * named by key under the application's NFe folder for the batch number. Both methods follow the
 * same steps: check that the input file exists, delete any earlier envelope file for that key, and
 * build the envelope root in the portalfiscal namespace with the batch id. They then import the
 * element and write the result. Each returns the written path, an empty string if writing throws,
 * or "NotFound" when the input is missing.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    class Lote
    {
        public static string EnvelopaNFe(string nota, string NrLote,string nChave)
        {
            XmlDocument xNota = new XmlDocument();
            XmlDocument xLote = new XmlDocument();
            // With the resolver null, external DTDs and entities in the loaded files are not
            // fetched.
            xNota.XmlResolver = null;
            xLote.XmlResolver = null;
            
            if (File.Exists(nota) == true) 
            {             
                // The batch folder must already exist, because File.CreateText below does not
                // create directories.
                if (File.Exists(Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot.xml") == true)
                    File.Delete(Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot.xml");

                // NrLote is pasted into raw XML text, so a value containing markup characters
                // makes LoadXml throw.
                xLote.LoadXml(@"<?xml version=""1.0"" encoding=""UTF-8""?>
                     <enviNFe xmlns=""http://www.portalfiscal.inf.br/nfe"" versao=""3.10""><idLote>" + NrLote + "</idLote><indSinc>0</indSinc></enviNFe>");

                xNota.Load(nota);
                xNota.PreserveWhitespace = false;
                xLote.PreserveWhitespace = false;

                XmlNodeList nodeLote = xLote.GetElementsByTagName("enviNFe");
                // The lookup is namespace-qualified, so an NFe element outside the portalfiscal
                // namespace is not found, and Item(0) is then null and ImportNode throws.
                XmlNodeList nodeEve = xNota.GetElementsByTagName("NFe", "http://www.portalfiscal.inf.br/nfe");
                // ImportNode with deep set to true copies the whole subtree into xLote, because a
                // node owned by another document cannot be appended directly.
                nodeLote.Item(0).AppendChild(xLote.ImportNode(nodeEve.Item(0), true));

                using (StreamWriter sw = File.CreateText(Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot.xml"))
                {
                    try
                    {
                        // OuterXml includes the declaration from the template, so the file starts
                        // with the UTF-8 declaration.
                        sw.Write(xLote.OuterXml);
                    }
                    catch (Exception e)
                    {
                        sw.Close();
                        sw.Dispose();
                        return "";
                    }
                    finally
                    {
                        sw.Close();
                    }
                }

                return Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot.xml";
            }
            else
                return "NotFound";
            
        }

        /// <summary>
        /// Same flow as EnvelopaNFe, but it wraps the first evento element in an envEvento root and
        /// writes a file ending in -env-lot-cce.xml.
        /// </summary>
        public static string EnvelopaCCe(string ArqCCe, string NrLote, string nChave)
        {
            XmlDocument xNota = new XmlDocument();
            XmlDocument xLote = new XmlDocument();
            xNota.XmlResolver = null;
            xLote.XmlResolver = null;

            if (File.Exists(ArqCCe) == true)
            {
                if (File.Exists(Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot-cce.xml") == true)
                    File.Delete(Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot-cce.xml");

                xLote.LoadXml(@"<?xml version=""1.0"" encoding=""UTF-8""?>
                     <envEvento xmlns=""http://www.portalfiscal.inf.br/nfe"" versao=""1.00""><idLote>" + NrLote + "</idLote></envEvento>");

                xNota.Load(ArqCCe);
                xNota.PreserveWhitespace = false;
                xLote.PreserveWhitespace = false;

                XmlNodeList nodeLote = xLote.GetElementsByTagName("envEvento");
                XmlNodeList nodeEve = xNota.GetElementsByTagName("evento", "http://www.portalfiscal.inf.br/nfe");
                // Only the first evento is enveloped; any further evento elements in the input are
                // ignored.
                nodeLote.Item(0).AppendChild(xLote.ImportNode(nodeEve.Item(0), true));

                using (StreamWriter sw = File.CreateText(Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot-cce.xml"))
                {
                    try
                    {
                        sw.Write(xLote.OuterXml);
                    }
                    catch (Exception e)
                    {
                        sw.Close();
                        sw.Dispose();
                        return "";
                    }
                    finally
                    {
                        sw.Close();
                    }
                }

                return Application.StartupPath + @"\NFe\" + NrLote + @"\" + nChave + @"-env-lot-cce.xml";
            }
            else
                return "NotFound";

        }
    }
}
