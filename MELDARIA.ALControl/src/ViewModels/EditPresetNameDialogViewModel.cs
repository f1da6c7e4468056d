/*
 * Backs the dialog that renames presets. OnLoaded asks ModelFacade to start a preset name edit and
 * wraps each returned entity in a PresetInfo. Each PresetInfo gets the shared list, so it can
 * check its name against the others. Each one also reports its error state through ErrorSetting
 * into _errors, which decides IsOkEnabled. OnOk only sets a flag. OnUnloaded passes that flag to
 * EndPresetNameEdit, so OnOk must run before unload for the facade to receive true. Renaming
 * writes straight into the entity objects the facade returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Livet;

namespace MELDARIA.ALControl.ViewModels
{
    /// <summary>
    /// EditPresetNameダイアログのヴイユーモデルクラス
    /// </summary>
    /// <remarks>
    /// 呼び出し元で生成されます。
    /// </remarks>
    internal sealed class EditPresetNameDialogViewModel : ViewModelBase
    {
        #region フィールド

        /// <summary>
        /// This list is shared with every PresetInfo. It is null before OnLoaded and again after
        /// OnUnloaded.
        /// </summary>
        private ReadOnlyCollection<PresetInfo> _infos;
        private bool _isOk;      // OKボタンによりダイアログが閉じられる場合true、[×]ボタンによりダイアログが
                                 // 閉じられる場合にfalse(初期値)

        #endregion

        #region プロパティ

        /// <summary>
        /// プリセットプロパティ
        /// </summary>
        public ReadOnlyCollection<PresetInfo> Presets
        {
            get
            {
                return this._infos;
            }
            private set
            {
                // This compares references, so assigning the same collection raises no
                // notification.
                if (this._infos == value)
                {
                    return;
                }
                this._infos = value;
                this.RaisePropertyChanged(()=> Presets);

            }
        }

        /// <summary>
        /// OKボタン使用可プロパティ
        /// </summary>
        public bool IsOkEnabled
        {
            // All over an empty dictionary is true, so OK stays enabled until some preset reports
            // an error. Before any validation runs, OK is therefore enabled.
            get { return this._errors.Values.All(hasError => !hasError); }
        }

        #endregion

        /// <summary>
        /// Holds the latest error state reported by each PresetInfo. Presets that never reported
        /// have no entry and do not block OK.
        /// </summary>
        private readonly Dictionary<PresetInfo, bool> _errors = new Dictionary<PresetInfo, bool>();

        #region コンストラクタ

        /// <summary>
        /// <see cref="EditPresetNameDialogViewModel"/>クラスの
        /// インスタンスを初期化します。
        /// </summary>
        internal EditPresetNameDialogViewModel()
        {
        }

        #endregion

        #region protectedメソッド

        /// <summary>
        /// <see cref="Loaded"/>信号メッセージが送出された時に呼び出されます
        /// </summary>
        protected sealed override void OnLoaded()
        {
            base.OnLoaded();
            // A null result leaves Presets unset, and the dialog shows nothing to edit.
            ReadOnlyCollection<PresetEntity> entities = ModelFacade.StartPresetNameEdit();
            if (entities != null)
            {
                // Null entities are dropped, and ToArray fixes the set of presets for the life of
                // the dialog.
                this.Presets = new ReadOnlyCollection<PresetInfo>(
                    entities
                        .Where(entity => entity != null)
                        .Select(entity => new PresetInfo(entity))
                        .ToArray());

                // The list must be complete before it is handed to each item, because duplicate
                // checks compare against every other item in it.
                foreach (PresetInfo info in this.Presets)
                {
                    info.SetPresetInfos(this.Presets);
                    info.ErrorSetting += this.OnErrorSetting;
                }
            }
        }

        /// <summary>
        /// <see cref="Unloaded"/>信号メッセージが送出された時に呼び出されます
        /// </summary>
        protected sealed override void OnUnloaded()
        {
            base.OnUnloaded();
            // _isOk is false here unless OnOk was called during this dialog's life.
            ModelFacade.EndPresetNameEdit(this._isOk);
            // This writes the field directly, bypassing the setter, so no PropertyChanged is
            // raised.
            this._infos = null;
        }

        #endregion

        #region privateメソッド

        private void OnErrorSetting(PresetInfo info, bool hasError)
        {
            if (info == null)
            {
                return;
            }
            bool original;
            // A repeated report of an unchanged state returns early, so IsOkEnabled is re-raised
            // only on real changes. The first report from any item is always stored.
            if (this._errors.TryGetValue(info, out original) && original == hasError)
            {
                return;
            }
            // For example, item A reports true, which makes OK disabled. When A later reports
            // false and every other entry is false, OK becomes enabled again.
            this._errors[info] = hasError;
            this.RaisePropertyChanged(() => this.IsOkEnabled);
        }

        #endregion

        #region publicメソッド

        public void OnOk()
        {
            _isOk = true;
        }

        #endregion

        /// <summary>
        /// プリセット情報プロパティを表すヴイユーモデルクラス
        /// </summary>
        internal sealed class PresetInfo : NotificationObjectBase
        {
            #region フィールド

            /// <summary>
            /// This is the entity obtained from the facade; PresetName writes into it directly.
            /// </summary>
            private PresetEntity _entity;
            private ReadOnlyCollection<PresetInfo> _infos;
            private string _presetName;

            #endregion

            /// <summary>
            /// The handler starts as an empty lambda, so raising ErrorSetting in OnValidate never
            /// meets null even with no subscriber.
            /// </summary>
            public event Action<PresetInfo, bool> ErrorSetting = (info, hasError) => {};
            #region プロパティ

            /// <summary>
            /// プリセット番号プロパティ
            /// </summary>
            public int No
            {
                // Reads straight from the entity, so a null entity would throw here; OnLoaded
                // filters nulls out.
                get { return this._entity.No; }
            }

            /// <summary>
            /// プリセット名プロパティ
            /// </summary>
            public string PresetName
            {
                get { return this._presetName; }
                set
                {
                    // The entity takes the new name at once, before validation, so an empty or
                    // duplicate name also reaches the entity.
                    this._presetName = value;
                    this._entity.Name = value;
                    this.RaisePropertyChanged(()=> this.PresetName);
                    if (this._infos == null)
                    {
                        return;
                    }
                    // Each sibling raises its own PresetName change, which makes its binding
                    // validate again. Renaming A to B's name makes B show a duplicate error too,
                    // and renaming A away clears B's error.
                    foreach (var info in this._infos.Where(item=>item != null && item != this))
                    {
                        info.RaisePropertyChanged(()=> this.PresetName);
                    }
                }
            }

            #endregion

            /// <summary>
            /// <see cref="PresetInfo"/>クラスの、<paramref name="entity"/>で初期化された
            /// インスタンスを生成します。
            /// </summary>
            /// <param name="entity">プリセットエンティティ</param>
            internal PresetInfo(PresetEntity entity)
            {
                this._entity = entity;
                // Caches the entity's name, so the getter never reads the entity again.
                this._presetName = entity.Name;
            }

            /// <summary>
            /// プリセット情報配列を設定します。
            /// </summary>
            /// <param name="infos">プリセット情報</param>
            internal void SetPresetInfos(ReadOnlyCollection<PresetInfo> infos)
            {
                this._infos = infos;
            }

            /// <summary>
            /// 指定された<paramref name="propertyName"/>名を持つプロパティの
            /// 検証の際に呼び出されます
            /// </summary>
            /// <param name="propertyName">検証を行うプロパティ名</param>
            /// <returns>パラメータの状態を表した文字列</returns>
            public sealed override string OnValidate(string propertyName)
            {
                // An error from the base validation wins and is returned before the name checks.
                string result = base.OnValidate(propertyName);
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
                var memberName = LinqUtility.GetMemberName(() => this.PresetName);
                // The name checks apply only when PresetName itself is validated, the name is not
                // null, and the list is set; a null name passes.
                if (propertyName == memberName && this.PresetName != null && this._infos != null)
                {
                    if (string.IsNullOrEmpty(this.PresetName))
                    {
                        // Only an empty string can reach this line, because null was excluded
                        // above.
                        result = Infrastructure.Properties.MessageResources.ErrorPresetNameNeeded;
                    }
                    else if (this._infos.Any(item => item != null && item != this&&item.PresetName == this.PresetName))
                    {
                        // The comparison is exact and case sensitive, so "A" and "a" are not
                        // duplicates. The item itself and null items are skipped.
                        result = Infrastructure.Properties.MessageResources.ErrorPresetNameDuplicated;
                    }
                }
                // Null becomes empty, and a whitespace-only message trims to empty and counts as
                // no error.
                result = (result ?? string.Empty).Trim();
                // Every validation call reports its own outcome, whatever property it was for, so
                // the dialog keeps the result of the latest call for this item.
                this.ErrorSetting(this, !string.IsNullOrEmpty(result));
                return result;
            }

        }
    }

}
