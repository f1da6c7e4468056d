/*
 * Lets the user pick which operation log kinds are output, by editing filter entities from the
 * model between a start call and an end call. OnLoaded opens the edit with
 * ModelFacade.StartOperationLogFilterEdit. It builds one checkable LogSettingInfo for each entity
 * whose FilterID is listed in InfraConstant.LogKinds. OnUnloaded copies the check states back and
 * ends the edit with true only when the view has set IsOK; otherwise it ends the edit with false.
 * Both collections are cleared afterwards, so the next load reads fresh model data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ViewModels
{
    internal sealed class OperationLogSettingDialogViewModel : ViewModelBase
    {
        private ReadOnlyCollection<LogSettingInfo> _logSettings;
        /// <summary>
        /// These are the entities returned when the edit starts; OnUnloaded writes the check states
        /// into them before ending the edit.
        /// </summary>
        private ReadOnlyCollection<LogFilterEntity> _entities;

        /// <summary>
        /// 動作ログ設定情報リストを取得・設定します。
        /// </summary>
        public ReadOnlyCollection<LogSettingInfo> LogSettings
        {
            get
            {
                return _logSettings;
            }
            private set
            {
                if (_logSettings == value)
                {
                    return;
                }

                _logSettings = value;

                RaisePropertyChanged(() => LogSettings);
            }
        }

        /// <summary>
        /// ダイアログがOKで閉じられたか否かを取得・設定します。
        /// </summary>
        public bool IsOK { get; set; }

        /// <summary>
        /// View用コンストラクタ。
        /// </summary>
        internal OperationLogSettingDialogViewModel()
        {
        }

        /// <summary>
        /// Viewの読み込み完了時イベントを呼び出します。
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();

            // Reset on every load, so a dialog closed without the view setting IsOK again ends its
            // edit with false.
            IsOK = false;
            _entities = ModelFacade.StartOperationLogFilterEdit();
            if (_entities != null)
            {
                // Null entities and entities whose FilterID has no entry in LogKinds are skipped,
                // because LogSettingInfo looks up its label with First, which throws when nothing
                // matches.
                LogSettings = new ReadOnlyCollection<LogSettingInfo>(_entities
                    .Where(entity => entity != null && InfraConstant.LogKinds.Any(kind => kind.Key == entity.FilterID))
                    .Select(entity => new LogSettingInfo(entity.FilterID, entity.IsOutput)).ToArray());
            }
        }

        /// <summary>
        /// Viewの非読込完了時イベントを呼び出します。
        /// </summary>
        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();

            if (IsOK && LogSettings != null && _entities != null)
            {
                foreach (LogSettingInfo setting in LogSettings.Where(info => info != null))
                {
                    // Single needs exactly one non-null entity with this FilterID and throws if it
                    // finds none or more than one.
                    LogFilterEntity e = _entities.Single(item => item != null && item.FilterID == setting.FilterID);
                    e.IsOutput = setting.IsChecked;
                }

                ModelFacade.EndOperationLogFilterEdit(true);
            }
            else
            {
                ModelFacade.EndOperationLogFilterEdit(false);
            }

            _logSettings = null;
            _entities = null;
        }

        /// <summary>
        /// 動作ログ設定情報を保持する動作ログ設定情報のクラスです。
        /// </summary>
        public sealed class LogSettingInfo : CheckableListItem
        {
            /// <summary>
            /// 取得・設定します。
            /// </summary>
            public LogFilterID FilterID { get; private set; }

            /// <summary>
            /// <see cref="InfraConstant.LogKinds"/>のラベルで初期化します。
            /// </summary>
            public LogSettingInfo(LogFilterID filterID, bool isChecked)
                : base(InfraConstant.LogKinds.First(kind => kind.Key == filterID).Value, isChecked)
            {
                FilterID = filterID;
            }
        }
    }
}
