/*
 * Wraps a stack's DSP input selector as a bindable control object. The selected channel and input
 * gain are read from and written to the stack's input selector directly, and a change notification
 * is raised only when a value actually changes. The constructor builds one level-status object per
 * input source for the same stack and exposes them read-only. ClearData resets the selector and
 * notifies both properties, and disposal releases the level-status objects.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.D2K.Data;
using MELDARIA.MeterPanel;

namespace MELDARIA.FlowView
{
    [Serializable]
    public sealed class InputSelectorObj : ALControlBase
    {
        private readonly ReadOnlyCollection<InputSelectorLevelStatus> _levels;
        private readonly StackEntity _stack; 

        public ushort StackID
        {
            get { return _stack.ID; }
        }

        public ReadOnlyCollection<InputSelectorLevelStatus> Levels
        {
            get { return _levels; }
        }

        public InputSelectedChannelType SelectedChannel
        {
            get { return _stack.DspInputSelector.ChannelType; }
            set
            {
                // Assigning the current value returns early, so neither the stack is written nor a
                // notification raised, which keeps two-way bindings from echoing.
                if (SelectedChannel == value) return;
                _stack.DspInputSelector.ChannelType = value;
                RaisePropertyChanged(() => SelectedChannel);
            }
        }

        public InputGain InputGain
        {
            get { return _stack.DspInputSelector.InputGain; }
            set
            {
                if (InputGain == value) return;
                _stack.DspInputSelector.InputGain = value;
                RaisePropertyChanged(() => InputGain);
            }
        }

        public InputSelectorObj(StackEntity stack)
        {
            // Eight sources in fixed order: two analog, four CobraNet, then two mix-out; Levels
            // indices follow this order, so Levels[2] is CobraNet1. ToArray materializes the
            // statuses so each is created once rather than on every enumeration.
            var ary = new[]
                          {
                              ControlEntityBase.ControlType.InputSelectorAnalog1,
                              ControlEntityBase.ControlType.InputSelectorAnalog2,
                              ControlEntityBase.ControlType.InputSelectorCobraNet1,
                              ControlEntityBase.ControlType.InputSelectorCobraNet2,
                              ControlEntityBase.ControlType.InputSelectorCobraNet3,
                              ControlEntityBase.ControlType.InputSelectorCobraNet4,
                              ControlEntityBase.ControlType.InputSelectorMixOut1,
                              ControlEntityBase.ControlType.InputSelectorMixOut2
                          }.Select(value => new InputSelectorLevelStatus(stack, value)).ToArray();
            _levels = new ReadOnlyCollection<InputSelectorLevelStatus>(ary);

            _stack = stack;
        }

        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        public sealed override void ClearData()
        {
            // SetDefault changes the values behind both properties without going through their
            // setters, so the two notifications below must be raised explicitly for bindings to
            // refresh.
            _stack.DspInputSelector.SetDefault();
            RaisePropertyChanged(() => SelectedChannel);
            RaisePropertyChanged(() => InputGain);
        }

        /// <summary>Dispose時に、マネージ リソースを解放します。</summary>
        /// <remarks>「Template Method」。ここで解放した Field は IsDisposed=true になります。</remarks>
        protected sealed override void DisposeManagedResource()
        {
            if (Levels != null)
            {
                // Null entries are skipped; every non-null level status is disposed.
                foreach (var item in Levels.Where(item => item != null))
                {
                    item.Dispose();
                }
            }
        }
    }
}
