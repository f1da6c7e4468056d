namespace MELDARIA.ALControlLib.AppParameterSection {
    /// <summary>
    /// ディレイ単位
    /// </summary>
    public enum DELAYUNIT {
        /// <summary>
        /// Values are stored numbers; renumbering changes what saved settings mean.
        /// </summary>
        ms=0,
        meters=1,
        inches=2,
        feet=3,
    }

    /// <summary>
    /// 温度スケール
    /// </summary>
    public enum TEMPERATURESCALE {
        /// <summary>
        /// Stored as numbers; keep the values fixed.
        /// </summary>
        Centigrade = 0,
        Fahrenheit = 1,
    }

    /// <summary>
    /// 音声出力先距離の単位
    /// </summary>
    public enum SteeringDistanceUnit {
        Meter = 0,
        Feet = 1,
    };


}
