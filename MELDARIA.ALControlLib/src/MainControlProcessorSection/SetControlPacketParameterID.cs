/*
 * Numbers the display areas for EntityManager.UpdateEntity upward from 1, so SRC_GAIN is 2 and
 * BEAM_FORMER_PARAM is 14. Inserting a member shifts every id after it.
 */
namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    /// <summary>
    /// EntityManager.UpdateEntity の filter_id：どのエンティティの表示を更新するか
    /// </summary>
    internal enum SetControlPacketParameterID : uint
    {
        MUTE_SW = 1,
        SRC_GAIN,
        XO_FA,
        EQ_FILTER,
        COMP_PARAM,
        LPF_COMP_PARAM,
        HPF_COMP_PARAM,
        DELAY_TIME,
        AUTOMIX_SW,
        FADER_IN_GAIN,
        FADER_OUT_GAIN,
        MIXER_MATRIX,
        APF_COMP_PARAM,
        BEAM_FORMER_PARAM,
    }
}
