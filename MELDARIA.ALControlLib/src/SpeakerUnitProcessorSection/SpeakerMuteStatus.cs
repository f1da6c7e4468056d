namespace MELDARIA.ALControlLib.SpeakerUnitProcessorSection
{
    /// <summary>
    /// Read된 Mute Status 정보
    /// </summary>
    public sealed class SpeakerMuteStatus
    {
        /// <summary>
        /// 전체 Mute, 0 : Mute off, 1 : Mute on
        /// </summary>
        public byte MuteAllStatus { get; set; }
        /// <summary>
        /// 2528 Mute, 0 : Mute off, 1 : Mute on
        /// </summary>
        public byte MuteStackStatus { get; set; }
        /// <summary>
        /// 내장 Speaker Mute, 0 : Mute off, 1 : Mute on
        /// </summary>
        public byte MuteSpeakerStatus { get; set; }

        /// <summary>
        /// 1번 ~ 8번 Driver Unit Mute, 0 : Mute off, 1 : Mute on
        /// </summary>
        public byte[] MuteDriversStatus { get; private set; }

        /// <summary>
        /// 생성자
        /// </summary>
        public SpeakerMuteStatus()
        {
            // There are eight driver units, indexed 0 to 7 for drivers 1 to 8. The array is
            // created once and only its contents are reset.
            this.MuteDriversStatus = new byte[8];
            this.SetDefault();
        }
        /// <summary>
        /// 모든 Mute Status를 Mute off로 초기화한다.
        /// </summary>
        private void SetDefault()
        {
            this.MuteAllStatus = 0;
            this.MuteStackStatus = 0;
            this.MuteSpeakerStatus = 0;

            for(int i = 0; i < 8; i ++)
            {
                this.MuteDriversStatus[i] = 0;
            }
        }
    }
}
