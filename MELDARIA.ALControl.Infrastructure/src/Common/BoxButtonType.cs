/*
 * Enumerates the processing blocks a box button can stand for; a BoxButtonSelectedPayload carries
 * one as its Type next to the chosen model.
 */
namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// 選択されたボックスボタンの種類です（<see cref="Events.BoxButtonSelectedEvent"/>のペイロード）。<br />
    /// コンテントエリアはこの種類に応じたビューを開きます。
    /// </summary>
    public enum BoxButtonType
    {
        /// <summary>
        /// Values are implicit, counting up from zero in the order listed, so inserting or
        /// reordering members changes their underlying ints.
        /// </summary>
        InputSelector,
        InputMeter,
        Mute,
        Gain,
        LpfHpf,
        Xover,
        EQ,
        Comp,
        BandComp,
        OutputMeter,
        Delay,
        Rms,
        Gate,
        Fader,
        MixOutFader,
        MixOutMeter,
        MixerMatrix
    }
}
