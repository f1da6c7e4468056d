namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    /// <summary>
    /// Bits of a command id as the session reports it back. The bus commands
    /// (TcpNetworkProcessor.ControlCommandENUM) all have a zero high byte and are acknowledged by
    /// the speaker; ids with a high byte (TcpNetworkProcessor.FtpCommandENUM, 0x1000) are not.
    /// </summary>
    internal enum SpeakerControlFlag : ushort
    {
        AckHighByte = 0xFF00
    }
}
