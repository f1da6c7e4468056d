/*
 * Bundles one input's channel type with its automix and fader objects and owns those two,
 * releasing whichever of them is present when disposed.
 */
using System;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.FaderCtrl.Logic;

namespace MELDARIA.ALControl.ModuleControl.Models
{
    /// <summary>
    /// ミキサールーティング画面の 1 入力分（オートミックスとフェーダー）の情報です。
    /// </summary>
    internal sealed class MixerRoutingInfo : IDisposable
    {
        /// <summary>入力チャンネルの種類を取得します。</summary>
        public InputChannelType Input { get; private set; }

        /// <summary>入力のオートミックスを取得します。</summary>
        public AutomixObj Automix { get; private set; }

        /// <summary>入力のフェーダーを取得します。</summary>
        public FaderObj Fader { get; private set; }

        /// <summary>
        /// No argument is checked; either object may be null, which Dispose tolerates.
        /// </summary>
        internal MixerRoutingInfo(InputChannelType input, AutomixObj automix, FaderObj fader)
        {
            this.Input = input;
            this.Automix = automix;
            this.Fader = fader;
        }

        /// <summary>
        /// オートミックスとフェーダーを破棄します。
        /// </summary>
        public void Dispose()
        {
            // The automix is released before the fader, and both properties stay set afterwards,
            // so a second Dispose call disposes them again.
            if (this.Automix != null)
            {
                this.Automix.Dispose();
            }
            if (this.Fader != null)
            {
                this.Fader.Dispose();
            }
        }
    }
}
