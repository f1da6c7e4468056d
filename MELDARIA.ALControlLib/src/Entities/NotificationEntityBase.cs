/*
 * Adds deferred property change notifications to the notification base. Each raise is queued
 * through WpfUtility.BeginInvoke at normal dispatcher priority rather than being run inline by the
 * caller. The expression overload and the all-properties method both lead into the string
 * overload, which does the queuing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Threading;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Common;
using MELDARIA.WpfLib.Livet;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// PropertyChanged通知用エンティティ基底クラスです
    /// </summary>
    [Serializable]
    public abstract class NotificationEntityBase : NotificationObjectBase
    {
        /// <summary>
        /// 値の変更時に非同期でPropertyChangedにイベント発生を通知します
        /// </summary>
        /// <typeparam name="T">プロパティ情報と期待される戻り値。</typeparam>
        /// <param name="memberExpression">プロパティチェーンを示すラムダ式。</param>
        public void BeginRaisePropertyChanged<T>(Expression<Func<T>> memberExpression)
        {
            // The member name is taken from the lambda, so for example () => this.Level yields
            // "Level".
            string propertyName = LinqUtility.GetMemberName(memberExpression);

            this.BeginRaisePropertyChanged(propertyName);
        }


        /// <summary>
        /// 値の変更時に非同期でPropertyChangedにイベント発生を通知します
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        public void BeginRaisePropertyChanged(string propertyName)
        {
            // Blank names are dropped here and never reach the dispatcher.
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                return;
            }

            WpfUtility.BeginInvoke(new Action(() =>
            {
                try
                {
                    // Exceptions thrown by handlers are swallowed inside the queued action, so a
                    // failing subscriber does not break the dispatcher loop.
                    this.RaisePropertyChanged(propertyName);
                }
                catch
                {

                }
            }), DispatcherPriority.Normal);
        }


        /// <summary>
        /// 値の変更時に非同期でPropertyChangedにイベント発生を通知します
        /// </summary>
        public void BeginRaiseAllPropertyChanged()
        {
            // DeclaredOnly limits this to public instance properties declared on the runtime type
            // itself; for a LevelStatusEntity that means ID and Level, while inherited ones such
            // as IsSecurityLocked are not raised.
            IEnumerable<string> propertyNames = this.GetType().GetProperties(BindingFlags.Instance
                | BindingFlags.Public | BindingFlags.GetProperty | BindingFlags.DeclaredOnly)
                .Select(property => property.Name);

            if (propertyNames == null)
            {
                return;
            }

            foreach (string propertyName in propertyNames)
            {
                if (string.IsNullOrWhiteSpace(propertyName) == false)
                {
                    // Each name is queued as a separate dispatcher item.
                    this.BeginRaisePropertyChanged(propertyName);
                }
            }
        }
    }
}
