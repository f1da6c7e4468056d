namespace MELDARIA.ALControlLib.AppParameterSection
{
    // 스피커 유닛 설정 Class
    [System.Serializable()]
    public sealed class SpeakerUnitConfig
    {
        //## Speaker Prodcut Name 저장
        public System.Collections.Generic.SynchronizedCollection<string> SpeakerProducts { get; private set; }

        /// <summary>
        /// 생성자
        /// </summary>
        public SpeakerUnitConfig()
        {
            this.SpeakerProducts = new System.Collections.Generic.SynchronizedCollection<string>();
        }
        /// <summary>
        /// Speaker Product 목록을 초기화한다.
        /// </summary>
        public void SetDefault()
        {
            // Locking SyncRoot keeps Clear atomic against other threads adding product names
            // through the same synchronized collection.
            lock (this.SpeakerProducts.SyncRoot)
            {
                this.SpeakerProducts.Clear();
            }
        }
    }
}
