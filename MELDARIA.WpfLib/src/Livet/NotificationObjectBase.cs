/*
 * Base Livet notification object that answers IDataErrorInfo through the validation extension
 * methods. Error gathers all messages, the indexer checks one property, and HasError tests Error
 * for emptiness.
 */
using System;
using System.Linq.Expressions;
using System.Windows;

using Livet;
using Livet.Messaging;
using Livet.Commands;
using MELDARIA.WpfLib.Linq;
using MELDARIA.WpfLib.Common;

namespace MELDARIA.WpfLib.Livet
{
    #region [Using Directives] !Auto-Generated!

    #endregion [Using Directives]

    [Serializable]
    public abstract class NotificationObjectBase : NotificationObject, IValidationInfo
    {
        public string Error
        {
            get { return this.GetError(); }
        }

        public bool HasError
        {
            get { return !string.IsNullOrEmpty(Error); }
        }

        public string this[string columnName]
        {
            get { return this.GetPropertyError(columnName); }
        }

        /// <summary>
        /// Override to add checks by property name; return empty for no error.
        /// </summary>
        public virtual string OnValidate(string propertyName)
        {
            return string.Empty;
        }
    }
}
