/*
 * Pairs a label with a checked flag that raises property-change notifications, so a view can bind
 * a check box to it. The label is fixed at construction and must contain a non-whitespace
 * character. The flag notifies only when its value actually changes.
 */
using System;
using System.Linq.Expressions;
using MELDARIA.WpfLib.Livet;
using Linq = MELDARIA.CommonLib.Linq;

namespace MELDARIA.ALControl.Infrastructure.Models
{
    /// <summary>
    /// チェック可能なリストアイテム
    /// </summary>
    public class CheckableListItem: NotificationObjectBase
    {
        #region Label

        /// <summary>
        /// ラベル
        /// </summary>
        public string Label { get; private set; }

        #endregion

        #region IsChecked

        private Boolean _isChecked;
        /// <summary>
        /// チェック状態
        /// </summary>
        public Boolean IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Setting the same value again returns early, so bound views are not notified
                // needlessly.
                if (_isChecked == value)
                {
                    return;
                }
                _isChecked = value;
                RaisePropertyChanged(() => IsChecked);
            }
        }

        #endregion

        #region Public Method
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="label">ラベル</param>
        /// <param name="isChecked">チェック状態</param>
        public CheckableListItem(String label, Boolean isChecked)
        {
            // Null, empty and whitespace-only labels are all rejected with the same
            // ArgumentNullException; a label of " " throws.
            if (string.IsNullOrWhiteSpace(label))
            {
                throw new ArgumentNullException(Linq.LinqUtility.GetMemberName(() => label), Properties.MessageResources.ErrorParameterIsNullOrEmpty);
            }
            Label = label;
            // This goes through the property, and the field starts false, so passing true raises a
            // notification during construction while false does not.
            IsChecked = isChecked;
        }
        #endregion
    }
}
