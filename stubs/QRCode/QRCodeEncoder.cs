// Substituto da biblioteca ThoughtWorks.QRCode, que não é servida pelo NuGet: só os membros
// de QRCodeEncoder que o programa chama, repassando a geração do código ao pacote QRCoder.
using System.Drawing;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE { ALPHA_NUMERIC, NUMERIC, BYTE }
        public enum ERROR_CORRECTION { L, M, Q, H }

        public ENCODE_MODE QRCodeEncodeMode = ENCODE_MODE.BYTE;
        public ERROR_CORRECTION QRCodeErrorCorrect = ERROR_CORRECTION.M;
        public int QRCodeScale = 4;
        public int QRCodeVersion = 7;

        public Bitmap Encode(string conteudo)
        {
            QRCodeGenerator.ECCLevel nivel = (QRCodeGenerator.ECCLevel)QRCodeErrorCorrect;
            using (QRCodeGenerator gerador = new QRCodeGenerator())
            using (QRCodeData dados = gerador.CreateQrCode(conteudo, nivel, false, false, QRCodeGenerator.EciMode.Default, QRCodeVersion))
                return new QRCoder.QRCode(dados).GetGraphic(QRCodeScale);
        }
    }
}
