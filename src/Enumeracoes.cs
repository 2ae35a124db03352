namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Servidores de transmissão da SEFAZ.
    /// </summary>
    public enum ServUF
    {
        AM, AMTeste, BA, CE, GO, MG, MS, MSTeste, MT, MTTeste, PE, PETeste, PR,
        PRTeste, RS, RSTeste, SP, SPTeste, SVAN, SVCAN, SVRS, SVRSTeste
    }

    /// <summary>
    /// Situação da nota na lista.
    /// </summary>
    public enum StatusNFe
    {
        NEnviada, NConsulta, Pronta, Cancelada
    }
}
