/*
 * Extension methods for three jobs. The validation group builds IDataErrorInfo messages for
 * IValidationInfo objects, first from data annotation attributes through Validator and then from
 * the object's own OnValidate. The binding group attaches Livet weak-event listeners for property
 * and collection change events. It stores each listener in the lifecycle object's ListenerHolder,
 * which the matching UnBind method searches to detach it. The region group activates, clears or
 * navigates the views of a Prism IRegion.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Linq.Expressions;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using Livet;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Properties;

namespace MELDARIA.WpfLib.Linq
{
    #region [Using Directives] !Auto-Generated!

    #endregion [Using Directives]

    /// <summary>WPF用拡張メソッドクラス</summary>
    public static class Extensions
    {
        #region Public Function

        /// <summary>
        ///     エラー情報を取得します。
        /// </summary>
        /// <param name="target">対象</param>
        /// <returns>エラー情報</returns>
        public static string GetError(this Common.IValidationInfo target)
        {
            // A null target yields an empty string, which counts as having no error.
            if (target == null)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            var results = new List<ValidationResult>();
            // The context has no service provider or items, so validators see only the target
            // itself.
            var context = new ValidationContext(target, null, null);

            // 標準バリデーション属性をチェック
            bool isValid = Validator.TryValidateObject(target, context, results, true);
            // With validateAllProperties set, TryValidateObject checks every property attribute,
            // such as [Range], as well as type-level attributes.
            if (!isValid)
            {
                // Each failed attribute adds its own line.
                foreach (var message in results.Select(r => r.ErrorMessage))
                {
                    builder.AppendLine(message);
                }
            }

            // オーバーライドしたバリデーションで補助チェック
            var properties = target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly | BindingFlags.GetProperty);
            // DeclaredOnly limits OnValidate calls to properties declared on the target's runtime
            // type, so inherited properties are attribute-checked above but never passed to
            // OnValidate.
            foreach (var property in properties.Where(item => item != null))
            {
                var result = target.OnValidate(property.Name);
                // Blank OnValidate results mean no error and are left out.
                if (!string.IsNullOrWhiteSpace(result))
                {
                    builder.AppendLine(result);
                }
            }

            // The result is newline-separated messages with a trailing line break, or empty when
            // nothing failed; callers test it for emptiness.
            var actualResults = builder.ToString();
            builder.Clear(); builder = null;
            return actualResults;
        }

        /// <summary>
        ///     プロパティごとのエラー情報を取得します。
        /// </summary>
        /// <param name="target">対象</param>
        /// <param name="propertyName">プロパティ名</param>
        /// <returns>プロパティごとのエラー情報</returns>
        public static string GetPropertyError(this Common.IValidationInfo target, string propertyName)
        {
            if (target == null || string.IsNullOrWhiteSpace(propertyName))
            {
                return string.Empty;
            }

            var results = new List<ValidationResult>();
            // propertyName must name a public instance property of the target's runtime type,
            // since its current value is read by reflection.
            var propertyValue = target.GetType().GetProperty(propertyName).GetValue(target, null);
            var context = new ValidationContext(target, null, null)
            {
                MemberName = propertyName
            };

            // Only the attributes on this one property are checked.
            bool isValid = Validator.TryValidateProperty(propertyValue, context, results);

            // Attribute errors take precedence: on failure only the first message is returned and
            // OnValidate is not consulted. Otherwise OnValidate's result, possibly empty, is the
            // answer.
            return (isValid) ? target.OnValidate(propertyName) : results.First().ErrorMessage;
        }

        /// <summary>
        ///     プロパティに対応するエラー情報を取得します。
        /// </summary>
        /// <typeparam name="T">取得元のプロパティを指定するラムダ式のジェネリック型</typeparam>
        /// <param name="target">対象</param>
        /// <param name="propertyExpression">取得元のプロパティを指定するラムダ式</param>
        /// <returns>プロパティに対応するエラー情報</returns>
        public static string GetPropertyErrorMessage<T>(this Common.IValidationInfo target, Expression<Func<T>> propertyExpression)
        {
            if (target == null)
            {
                return string.Empty;
            }

            var propertyName = LinqUtility.GetMemberName(propertyExpression);
            // Goes through the IDataErrorInfo indexer, so the implementer decides the message;
            // NotificationObjectBase routes it to GetPropertyError.
            return target[propertyName];
        }

        /// <summary>
        ///     指定されたラムダ式で表されるプロパティを検証します。
        /// </summary>
        /// <typeparam name="T">対象が定義するプロパティの型</typeparam>
        /// <param name="propertyExpression">検証対象</param>
        /// <returns>プロパティが正常値なら<c>true</c>、それ以外なら<c>false</c></returns>
        public static bool IsValid<T>(this Common.IValidationInfo target, Expression<Func<T>> propertyExpression)
        {
            if (target == null)
            {
                // Unlike the message methods, a null target counts as invalid here.
                return false;
            }

            var result = target.GetPropertyErrorMessage(propertyExpression);
            // Both a null and an empty message mean valid.
            return string.IsNullOrEmpty(result);
        }

        #endregion Public Function

        #region Public Function

        /// <summary>
        ///     指定した source のハンドラを、指定したオブジェクトのライフサイクルにバインドします。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="lifecycleObject"></param>
        /// <param name="handler"></param>
        public static void BindNotifyChanged(this INotifyPropertyChanged source, NotificationObject lifecycleObject, PropertyChangedEventHandler handler)
        {
            // Unlike UnBindNotifyChanged, every argument is required and a null one throws.
            if (source == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => source));
            }

            if (lifecycleObject == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => lifecycleObject));
            }

            if (handler == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => handler));
            }
            
            // Livet's property-changed listener type is looked up by assembly and full type name
            // on every call.
            var type = GetTypeFromAssembly("Livet", "Livet.WeakEvents.EventListeners.PropertyChangedEventListener");
            // The listener is constructed with source and handler, in that argument order.
            var listener = Activator.CreateInstance(type, source, handler) as IWeakEventListener;
            // WPF weak event managers hold listeners only weakly, so this entry in ListenerHolder
            // is what ties the listener's lifetime to lifecycleObject. It is also the entry that
            // UnBindNotifyChanged later finds by source and handler.
            lifecycleObject.ListenerHolder.Add(source, handler, listener);
            // An empty property name subscribes to changes of every property of source.
            PropertyChangedEventManager.AddListener(source, listener, string.Empty);
        }

        /// <summary>
        ///     指定した source のハンドラを、指定したオブジェクトのライフサイクルからアンバインドします。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="lifecycleObject"></param>
        /// <param name="handler"></param>
        public static void UnBindNotifyChanged(this INotifyPropertyChanged source, NotificationObject lifecycleObject, PropertyChangedEventHandler handler)
        {
            // Null arguments make this a no-op rather than throwing.
            if (source == null || lifecycleObject == null || handler == null)
            {
                return;
            }

            var listeners = lifecycleObject.ListenerHolder.GetListeners(source, handler);
            // Only the first matching listener is removed per call; a source and handler bound
            // twice need two calls to detach fully.
            if (listeners.Any())
            {
                // Detaching from the event manager first means the listener is still referenced by
                // the holder while it is unsubscribed.
                PropertyChangedEventManager.RemoveListener(source, listeners.First(), string.Empty);
                lifecycleObject.ListenerHolder.Remove(listeners.First());
            }
        }

        /// <summary>
        ///     指定した source のハンドラを、指定したオブジェクトのライフサイクルにバインドします。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="lifecycleObject"></param>
        /// <param name="handler"></param>
        public static void BindNotifyCollectionChanged(this INotifyCollectionChanged source, NotificationObject lifecycleObject, NotifyCollectionChangedEventHandler handler)
        {
            if (source == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => source));
            }

            if (lifecycleObject == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => lifecycleObject));
            }

            if (handler == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => handler));
            }

            // Same pattern as BindNotifyChanged, using Livet's collection-changed listener;
            // CollectionChangedEventManager takes no property filter.
            var type = GetTypeFromAssembly("Livet", "Livet.WeakEvents.EventListeners.CollectionChangedEventListener");
            var listener = Activator.CreateInstance(type, source, handler) as IWeakEventListener;
            lifecycleObject.ListenerHolder.Add(source, handler, listener);
            CollectionChangedEventManager.AddListener(source, listener);
        }

        /// <summary>
        ///     指定した source のハンドラを、指定したオブジェクトのライフサイクルからアンバインドします。
        /// </summary>
        /// <param name="source"></param>
        /// <param name="lifecycleObject"></param>
        /// <param name="handler"></param>
        public static void UnBindNotifyCollectionChanged(this INotifyCollectionChanged source, NotificationObject lifecycleObject, NotifyCollectionChangedEventHandler handler)
        {
            if (source == null || lifecycleObject == null || handler == null)
            {
                return;
            }

            var listeners = lifecycleObject.ListenerHolder.GetListeners(source, handler);
            // As with property bindings, one call removes only the first listener matching source
            // and handler.
            if (listeners.Any())
            {
                CollectionChangedEventManager.RemoveListener(source, listeners.First());
                lifecycleObject.ListenerHolder.Remove(listeners.First());
            }
        }

        #endregion Public Function

        #region Public Function

        /// <summary>
        ///     アセンブリから対象の型を取得します。
        /// </summary>
        /// <param name="assemblyString">アセンブリ名</param>
        /// <param name="fullName">解決する型の名前</param>
        /// <returns></returns>
        private static Type GetTypeFromAssembly(string assemblyString, string fullName)
        {
            if (string.IsNullOrWhiteSpace(assemblyString))
            {
                // Blank assembly or type names are rejected with an ArgumentException that names
                // the parameter.
                throw new ArgumentException(Resources.ErrorParameterIsNullOrEmpty, LinqUtility.GetMemberName(() => assemblyString));
            }

            if (string.IsNullOrWhiteSpace(fullName))
            {
                throw new ArgumentException(Resources.ErrorParameterIsNullOrEmpty, LinqUtility.GetMemberName(() => fullName));
            }

            // The assembly must be loadable by this name through the normal loading rules; GetType
            // returns null when the type name is not found in it.
            var assembly = Assembly.Load(assemblyString);
            return assembly.GetType(fullName);
        }

        /// <summary>
        ///     リージョン内の最初の要素をアクティブ化します。
        /// </summary>
        /// <param name="region">リージョン</param>
        /// <param name="viewType">対象ビューの型</param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void ActivateFirst(this IRegion region, Type viewType = null)
        {
            if (region == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => region), Resources.ErrorParameterIsNull);
            }
            
            // Null views are skipped. With no viewType the first non-null view matches; otherwise
            // the view's runtime type must equal viewType exactly, so subclasses do not match.
            var view = region.Views.FirstOrDefault(v => {
                if (v == null) { return false; }
                return (viewType == null) || v.GetType().Equals(viewType);

            });
            // When nothing matches, the region's active views are left as they are.
            if (view == null) { return; }
            region.Activate(view);
        }

        /// <summary>
        ///     リージョン内の最後の要素をアクティブ化します。
        /// </summary>
        /// <param name="region">リージョン</param>
        /// <param name="viewType">対象ビューの型</param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void ActivateLast(this IRegion region, Type viewType = null)
        {
            if (region == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => region), Resources.ErrorParameterIsNull);
            }

            // Same matching as ActivateFirst, but the last match in the region's view order wins.
            var view = region.Views.LastOrDefault(v => {
                if (v == null) { return false; }
                return (viewType == null) || v.GetType().Equals(viewType);
            });
            if (view == null) { return; }
            region.Activate(view);
        }

        /// <summary>
        ///     リージョン内の要素を削除します。
        /// </summary>
        /// <param name="region">リージョン</param>
        /// <exception cref="ArgumentNullException"></exception>
        public static void Clear(this IRegion region)
        {
            if (region == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => region), Resources.ErrorParameterIsNull);
            }

            // ToList takes a snapshot, because removing views while enumerating region.Views
            // directly would change the collection under the loop.
            foreach (var view in region.Views.ToList())
            {
                if (view != null)
                {
                    region.Remove(view);
                }
            }
        }

        /// <summary>
        ///     ビューに遷移をリクエストします。
        /// </summary>
        /// <param name="region"></param>
        /// <param name="targets"></param>
        /// <returns></returns>
        public static void RequestNavigate(this IRegion region, params string[] targets)
        {
            if (region == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => region), Resources.ErrorParameterIsNull);
            }

            // Targets are requested one after another in the given order; null or blank names are
            // skipped, and an empty array does nothing.
            foreach (var target in targets)
            {
                if (!string.IsNullOrWhiteSpace(target))
                {
                    NavigationAsyncExtensions.RequestNavigate(region, target);
                }
            }
        }

        #endregion Public Function
    }
}
