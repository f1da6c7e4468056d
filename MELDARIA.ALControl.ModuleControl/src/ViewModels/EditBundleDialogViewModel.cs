/*
 * Runs one CobraNet bundle edit across the dialog's lifetime: OnLoaded asks ModelFacade to start a
 * receive or transmit edit and exposes the returned collection through Bundles, and OnUnloaded
 * ends the same kind of edit and clears Bundles. The single flag given to the constructor picks
 * the title, the visible columns and which start and end calls are made, so the two always match.
 * OnOk only records the choice, and the model receives it when the view unloads, so OnOk must run
 * before the dialog closes.
 */
using System.Collections;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.ViewModels
{
    /// <summary>
    /// CobraNet バンドル（受信または送信）の名前編集ダイアログのビューモデルです。
    /// </summary>
    /// <remarks>
    /// 呼び出し元で生成されます。表示時に編集を開始し、閉じる時に編集を終了します。
    /// </remarks>
    public sealed class EditBundleDialogViewModel : ViewModelBase
    {
        private readonly bool _isReceive;
        private IEnumerable _bundles;
        /// <summary>
        /// Set only by OnOk and never cleared, so it reports whether OK was pressed at any time
        /// during this instance's life.
        /// </summary>
        private bool _isOk;

        /// <summary>
        /// ダイアログのタイトルを取得します。
        /// </summary>
        public string Title
        {
            get { return _isReceive ? UIResources.ViewEditCobraNetRxBundle : UIResources.ViewEditCobraNetTxBundle; }
        }

        /// <summary>
        /// 受信バンドルを編集するかどうかを取得します（受信用の列を表示します）。
        /// </summary>
        public bool IsReceive
        {
            get { return _isReceive; }
        }

        /// <summary>
        /// 送信バンドルを編集するかどうかを取得します（送信用の列を表示します）。
        /// </summary>
        public bool IsTransmit
        {
            get { return !_isReceive; }
        }

        /// <summary>
        /// CobraNet のレイテンシを取得します。
        /// </summary>
        public CobraNetLatencyKind Latency
        {
            get { return ModelFacade.CobraNetLatency; }
        }

        /// <summary>
        /// CobraNet のビット長を取得します。
        /// </summary>
        public CobraNetBitLengthKind BitLength
        {
            get { return ModelFacade.CobraNetBitLength; }
        }

        /// <summary>
        /// 編集中のバンドル（受信: CobraNetBundleEntity、送信: CobraNetOutputEntity）を取得します。
        /// </summary>
        public IEnumerable Bundles
        {
            get { return _bundles; }
            private set
            {
                // Compared by reference, so assigning the collection already held raises nothing.
                if (_bundles == value)
                {
                    return;
                }
                _bundles = value;
                RaisePropertyChanged(() => Bundles);
            }
        }

        /// <param name="isReceive">受信バンドルを編集する場合は true、送信バンドルの場合は false。</param>
        public EditBundleDialogViewModel(bool isReceive)
        {
            _isReceive = isReceive;
        }

        protected sealed override void OnLoaded()
        {
            base.OnLoaded();
            // The cast gives both branches of the conditional one type, since the receive and
            // transmit edits return different collections.
            Bundles = _isReceive ? (IEnumerable)ModelFacade.StartBundleRxEdit() : ModelFacade.StartBundleTxEdit();
        }

        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // Closing without OK ends the edit with false, which discards it.
            if (_isReceive)
            {
                ModelFacade.EndBundleRxEdit(_isOk);
            }
            else
            {
                ModelFacade.EndBundleTxEdit(_isOk);
            }
            // Cleared only after the edit has ended, and the change is raised so bound controls
            // drop the collection.
            Bundles = null;
        }

        /// <summary>
        /// OK ボタンで閉じることを記録します。
        /// </summary>
        public void OnOk()
        {
            _isOk = true;
        }
    }
}
