/*
 * Holds the state of a dialog that edits a stack name: the entered name, whether OK may be pressed
 * and whether the user confirmed. Setting Name raises change notices for Name and IsOkEnabled.
 * IsOkEnabled validates Name, which reaches OnValidate: the base class's checks run first, then
 * ModelFacade looks for a duplicate name while skipping the stack whose id was given to the
 * constructor.
 */
using System;
using System.ComponentModel.DataAnnotations;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Common;
using MELDARIA.WpfLib.Linq;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControl.Infrastructure.Properties;

namespace MELDARIA.ALControl.ModuleTree.ViewModels
{
    /// <summary>
    /// スタック名編集用のダイアログ用ビューモデルクラスです。
    /// </summary>
    internal sealed class EditStackNameDialogViewModel
        : ViewModelBase
    {
        #region メンバ変数定義

        private string
            _name;
        

        #endregion // メンバ変数定義


        #region パブリックプロパティ定義

        /// <summary>
        /// 名前を取得 / 設定します。
        /// </summary>
        [Required(
            ErrorMessageResourceName = "ErrorStackNameNeeded",
            ErrorMessageResourceType = typeof(MessageResources))]
        public string Name
        {
            get { return _name; }
            set
            {
                // Returning early on an unchanged value avoids needless notices and re-validation.
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged(() => Name);
                // IsOkEnabled has no setter, so its notice is raised here to make bindings re-read
                // it after every name change.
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

        /// <summary>
        /// Id of the stack being edited, excluded from the duplicate check so its current name is
        /// not reported as taken; the parameterless constructor leaves it 0.
        /// </summary>
        public readonly UInt16 _ignoreId;

        #endregion // パブリックプロパティ定義


        #region コンストラクタ、デストラクタ

        /// <summary>
        /// EditStackNameDialogViewModelクラスのコンストラクタです。
        /// </summary>
        internal EditStackNameDialogViewModel()
        {
            IsCommitted = false;
        }

        internal EditStackNameDialogViewModel(UInt16 stackId)
            : this()
        {
            _ignoreId = stackId;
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
            string res = base.OnValidate(propertyName);
            // A base-class error takes precedence, so the duplicate lookup only runs for names
            // that pass those checks.
            if (string.IsNullOrEmpty(res) == false)
            {
                return res;
            }

            // Only Name gets the duplicate lookup; other properties keep the base result.
            if (propertyName == LinqUtility.GetMemberName(() => Name))
            {
                // An empty string means the name is valid.
                res = ModelFacade.IsExistStackName(Name, _ignoreId)
                    ? MessageResources.ErrorStackNameDuplicated
                    : string.Empty;
            }

            return res;
        }

        #endregion // コールバック
    }
}
