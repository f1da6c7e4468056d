/*
 * Backs the CobraNet parameter dialog. The constructor reads priorities, latency and bit length
 * from ModelFacade. Priorities are held as four editable strings in one shared array, and latency
 * plus bit length are folded into a single list index. Each priority edit re-evaluates
 * IsOKEnabled, which requires offline mode and all four priorities passing their validation. OnOk
 * converts the strings back to bytes and turns the index back into a latency and bit length pair.
 * It writes all of them to ModelFacade and then commits the configuration in one call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.WpfLib.Linq;

namespace MELDARIA.ALControl.ViewModels
{
    /// <summary>コブラネット ダイアログの ViewModelを提供します。</summary>
    internal sealed class CobraNetParameterDialogViewModel : ViewModelBase
    {
        #region Private Field

        /// <summary>優先度のフィールド変数の実態を提供します。</summary>
        private string[] _priority;

        /// <summary>選択されたレイテンシとビット深度リストの添字のフィールド変数の実態を提供します。</summary>
        private int _selectedIndex;

        #endregion

        #region Public Property

        // ★ <Priority> 関連：公開プロパティのみ定義。

        /// <summary>優先度1を取得/設定します。</summary>
        [Range(0, 128, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldFrom0To128")]
        [Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldNeeded")]
        public string Priority1
        {
            // All four priority properties are views onto slots 0 to 3 of _priority, so that array
            // must hold at least four entries.
            get { return _priority[0]; }
            set
            {
                // Equal values return early, which skips a needless re-evaluation of the OK
                // button.
                if( _priority[0] == value ) { return; }
                _priority[0] = value;
                // Only IsOKEnabled is notified here, so that the OK button's enabled state follows
                // every edit. Validation comes from the Range and Required attributes: Range(0,
                // 128) accepts text that converts to an integer from 0 to 128, and Required
                // rejects empty input.
                RaisePropertyChanged( () => IsOKEnabled );
            }
        }

        /// <summary>優先度2を取得/設定します。</summary>
        [Range(0, 128, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldFrom0To128")]
        [Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldNeeded")]
        public string Priority2
        {
            get { return _priority[1]; }
            set
            {
                if( _priority[1] == value ) { return; }
                _priority[1] = value;
                RaisePropertyChanged( () => IsOKEnabled );
            }
        }

        /// <summary>優先度3を取得/設定します。</summary>
        [Range(0, 128, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldFrom0To128")]
        [Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldNeeded")]
        public string Priority3
        {
            get { return _priority[2]; }
            set
            {
                if( _priority[2] == value ) { return; }
                _priority[2] = value;
                RaisePropertyChanged( () => IsOKEnabled );
            }
        }

        /// <summary>優先度4を取得/設定します。</summary>
        [Range(0, 128, ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldFrom0To128")]
        [Required(ErrorMessageResourceType = typeof(Infrastructure.Properties.MessageResources), ErrorMessageResourceName = "ErrorPriorityFieldNeeded")]
        public string Priority4
        {
            get { return _priority[3]; }
            set
            {
                if( _priority[3] == value ) { return; }
                _priority[3] = value;
                RaisePropertyChanged( () => IsOKEnabled );
            }
        }

        /// <summary>選択されたレイテンシとビット深度リストの添字を取得/設定します。</summary>
        public int SelectedIndex
        {
            // Holds one of the five list positions described on the constructor. The constructor
            // sets it, and OnOk reads it back.
            get { return _selectedIndex; }
            set
            {
                if( _selectedIndex == value ) { return; }
                _selectedIndex = value;
                // Notifying here lets the list selection in the view follow any later change made
                // from code.
                RaisePropertyChanged( () => SelectedIndex );
            }
        }

        /// <summary>スタックのリストを取得します。</summary>
        public ICollection<StackEntity> StackList
        {
            // Set once in the constructor from ModelFacade.StackEntities and not changed anywhere
            // else in this class.
            get; private set;
        }

        /// <summary>OK ボタンのIsEnabled の値を取得します。</summary>
        public bool IsOKEnabled
        {
            get
            {
                // While online the OK button stays disabled whatever the priority values are.
                if( ModelFacade.IsOnline == true ) { return false; }

                // The && chain stops at the first priority that fails, so any single invalid field
                // keeps OK disabled.
                return
                    this.IsValid( () => Priority1 ) &&
                    this.IsValid( () => Priority2 ) &&
                    this.IsValid( () => Priority3 ) &&
                    this.IsValid( () => Priority4 );
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// The list index encodes latency and bit length as a pair: 0=1.33ms/20bit, 1=2.67ms/20bit,
        /// 2=5.33ms/20bit, 3=2.67ms/24bit, 4=5.33ms/24bit. OnOk must map back with the same table.
        /// </summary>
        internal CobraNetParameterDialogViewModel()
        {
            // <Latency> & <Bit Length> 初期値
            CobraNetLatencyKind latency = ModelFacade.CobraNetLatency;
            // The outer switch picks the group by bit length and the inner one picks the position
            // by latency. For example, Bit24 with Ms533 gives index 4, and Bit20 with Ms267 gives
            // 1.
            switch( ModelFacade.CobraNetBitLength )
            {
                case CobraNetBitLengthKind.Bit20:
                    // 24-bit has no 1.33ms entry, so 20-bit is the only case with three latencies.
                    switch( latency )
                    {
                        case CobraNetLatencyKind.Ms133:
                            SelectedIndex = 0;
                            break;
                        case CobraNetLatencyKind.Ms267:
                            SelectedIndex = 1;
                            break;
                        case CobraNetLatencyKind.Ms533:
                            SelectedIndex = 2;
                            break;
                    }
                    break;
                case CobraNetBitLengthKind.Bit24:
                    switch( latency )
                    {
                        case CobraNetLatencyKind.Ms267:
                            SelectedIndex = 3;
                            break;
                        case CobraNetLatencyKind.Ms533:
                            SelectedIndex = 4;
                            break;
                    }
                    // Any pair not in the table leaves SelectedIndex at its default 0, which OnOk
                    // would write back as 1.33ms/20bit.
                    break;
            }

            // <Stack> リストの設定
            StackList = ModelFacade.StackEntities;

            // <Priority> 初期値設定
            byte[] prioritys = ModelFacade.CobraNetPriority;
            // The array must be allocated before the Priority setters below run, because each
            // setter reads and writes its slot. Its length follows the model's array, yet the four
            // setters use only indexes 0 to 3.
            _priority = new string[prioritys.Length];
            // byte.ToString gives plain decimal text, for example 7 becomes "7", which the Range
            // check accepts as a number in 0 to 128.
            Priority1 = prioritys[0].ToString();
            Priority2 = prioritys[1].ToString();
            Priority3 = prioritys[2].ToString();
            Priority4 = prioritys[3].ToString();
        }

        #endregion

        #region Command Method

        /// <summary>
        /// Writes the dialog values to ModelFacade and then applies them. Each priority string goes
        /// through Convert.ToByte, so "64" becomes 64. Any text that passed the 0 to 128 range
        /// check fits in a byte.
        /// </summary>
        public void OnOk()
        {
            // <Priority> 変換
            byte[] priority =
                _priority
                    .Select( item => Convert.ToByte( item ) )
                    .ToArray();
            // Priorities are stored first, latency and bit length next, and
            // CommitCobraNetConfigure is called last so that it sees all the new values together.
            ModelFacade.CobraNetPriority = priority;

            // <Latency> <Bit Length> 変換
            switch( SelectedIndex )
            {
                // Index 0 is also the value the constructor leaves when the model's pair matched
                // no list entry. An index outside 0 to 4 writes neither latency nor bit length,
                // but priorities are still stored and the commit still runs.
                case 0:
                    ModelFacade.CobraNetLatency = CobraNetLatencyKind.Ms133;
                    ModelFacade.CobraNetBitLength = CobraNetBitLengthKind.Bit20;
                    break;
                case 1:
                    ModelFacade.CobraNetLatency = CobraNetLatencyKind.Ms267;
                    ModelFacade.CobraNetBitLength = CobraNetBitLengthKind.Bit20;
                    break;
                case 2:
                    ModelFacade.CobraNetLatency = CobraNetLatencyKind.Ms533;
                    ModelFacade.CobraNetBitLength = CobraNetBitLengthKind.Bit20;
                    break;
                case 3:
                    ModelFacade.CobraNetLatency = CobraNetLatencyKind.Ms267;
                    ModelFacade.CobraNetBitLength = CobraNetBitLengthKind.Bit24;
                    break;
                case 4:
                    ModelFacade.CobraNetLatency = CobraNetLatencyKind.Ms533;
                    ModelFacade.CobraNetBitLength = CobraNetBitLengthKind.Bit24;
                    break;
            }

            // <Apply> ボタンの処理
            ModelFacade.CommitCobraNetConfigure();
        }

        #endregion
    }
}
