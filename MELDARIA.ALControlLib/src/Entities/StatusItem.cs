namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// SpeakerLevelStatus.GetIndex のエリア番号
    /// </summary>
    internal static class StatusItem
    {
        /// <summary>出力(ドライバ 1～8)のエリア</summary>
        public const byte ImpedimentItem = 5;
    }
}
