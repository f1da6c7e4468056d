/*
 * Checks a speaker name typed into a dialog in two stages: the Required attribute rejects an empty
 * name, and OnValidate then rejects a name already used by another speaker in the list given to
 * the constructor. Each change of Name also raises a change for IsOkEnabled, which asks again for
 * the validity of Name, so the OK button follows every edit. IsCommitted starts false and is set
 * by the dialog's OK handler.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Linq;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.ModuleTree.ViewModels
{
    /// <summary>
    /// スピーカー名編集用のダイアログ用ビューモデルクラスです。
    /// </summary>
    internal sealed class EditSpeakerNameDialogViewModel
        : ViewModelBase
    {
        #region メンバ変数定義

        private string
            _name;

        private readonly string[]
            _existNames;

        #endregion // メンバ変数定義


        #region パブリックプロパティ定義

        /// <summary>
        /// スピーカーが属するスタックの名前を取得します。
        /// </summary>
        public string StackName { get; private set; }

        /// <summary>
        /// 名前を取得 / 設定します。
        /// </summary>
        [Required(
            ErrorMessageResourceName = "ErrorSpeakerNameNeeded",
            ErrorMessageResourceType = typeof(MessageResources))]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged(() => Name);
                // IsOkEnabled has no field of its own, so its change must be raised here by hand.
                RaisePropertyChanged(() => IsOkEnabled);
            }
        }

        /// <summary>
        /// OKボタンの有効性を示すプロパティです。
        /// 内容が問題なければ、OKボタンは使用可能です。
        /// </summary>
        public bool IsOkEnabled
        {
            get { return this.IsValid(() => Name); }
        }

        /// <summary>
        /// ダイアログ結果がOKかキャンセルの結果を設定 / 取得します。
        /// </summary>
        public bool IsCommitted { get; set; }

        #endregion // パブリックプロパティ定義


        #region コンストラクタ、デストラクタ

        /// <summary>
        /// EditSpeakerNameDialogViewModelクラスのコンストラクタです。
        /// </summary>
        /// <param name="stackName">スピーカーが属するスタックの名前。</param>
        /// <param name="existNames">同じスタックの他のスピーカー名。</param>
        internal EditSpeakerNameDialogViewModel(string stackName, string[] existNames)
        {
            StackName = stackName;
            // A null list becomes empty, so the Contains check never sees null and only the
            // Required rule can fail.
            _existNames = existNames ?? new string[0];
            IsCommitted = false;
        }

        #endregion // コンストラクタ、デストラクタ


        #region コールバック

        /// <summary>
        /// プロパティの値が変更される時に呼び出されるコールバック関数です。
        /// </summary>
        /// <param name="propertyName">変更を通知するプロパティ名</param>
        /// <returns>エラー出力</returns>
        public override sealed string OnValidate(string propertyName)
        {
            // A message from the base validation wins, so the duplicate check runs only when the
            // base found nothing.
            string res = base.OnValidate(propertyName);
            if (string.IsNullOrEmpty(res) == false)
            {
                return res;
            }

            // Only Name gets the duplicate check. Contains uses exact, case-sensitive string
            // equality: with other names "SP1" and "SP2", "SP2" gives ErrorSpeakerNameDuplicated
            // but "sp2" gives an empty string.
            if (propertyName == LinqUtility.GetMemberName(() => Name))
            {
                res = _existNames.Contains(Name)
                    ? MessageResources.ErrorSpeakerNameDuplicated
                    : string.Empty;
            }

            return res;
        }

        #endregion // コールバック
    }
}
