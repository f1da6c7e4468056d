/*
 * Attaches a display name to an enum field, which the GetAlias extension reads back. The name is
 * either given directly or looked up from a static string property of a resource type when the
 * attribute is constructed. Reflection creates a new attribute instance on each
 * GetCustomAttributes call, so a resource value that depends on culture is read at that moment.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

using MELDARIA.CommonLib.Linq;
using MELDARIA.CommonLib.Properties;

namespace MELDARIA.CommonLib
{
    /// <summary>
    /// 列挙定数の変換名となるエイリアスを保持する属性を提供します。
    /// </summary>
    [Serializable]
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FieldAliasAttribute : Attribute
    {
        #region Constructors/Destructors

        //*********************************************************************
        /// <summary>
        /// <see cref="FieldAliasAttribute"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="alias">
        /// 列挙定数に付かせたいエイリアス名。
        /// </param>
        //*********************************************************************
        public FieldAliasAttribute(string alias)
        {
            this.Alias = alias;
        }

        //*********************************************************************
        /// <summary>
        /// <see cref="FieldAliasAttribute"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="resourceName">
        /// エイリアスとして使用するリソースのプロパティ名。
        /// </param>
        /// <param name="resourceType">
        /// リソースプロパティを持つ型。
        /// </param>
        //*********************************************************************
        public FieldAliasAttribute(string resourceName, Type resourceType)
        {
            // Invalid arguments throw from here, so the error appears when the attribute is read
            // through reflection.
            this.Alias = this.GetResourceValue(resourceName, resourceType);
        }

        #endregion

        #region Properties

        //*********************************************************************
        /// <summary>
        /// エイリアス名を取得します。
        /// </summary>
        /// <value>
        /// 列挙定数のエイリアス名。
        /// </value>
        //*********************************************************************
        public string Alias { get; private set; }

        #endregion

        #region Methods

        //*********************************************************************
        /// <summary>
        /// 指定したリソース名、および型から値を取得します。
        /// </summary>
        /// <param name="resourceName">
        /// リソース名。
        /// </param>
        /// <param name="resourceType">
        /// リソースを持つ型。
        /// </param>
        /// <returns>
        /// リソースの値。
        /// </returns>
        //*********************************************************************
        private string GetResourceValue(string resourceName, Type resourceType)
        {
            // Whitespace-only names are rejected along with null and empty ones, since no property
            // can have such a name.
            if (string.IsNullOrWhiteSpace(resourceName))
            {
                var propName = LinqUtility.GetMemberName(() => resourceName);
                var message = string.Format(Resources.ErrorValueIsNullOrEmpty, propName);
                throw new ArgumentException(message, propName);
            }

            if (resourceType == null)
            {
                var propName = LinqUtility.GetMemberName(() => resourceType);
                throw new ArgumentNullException(propName);
            }

            // NonPublic is included so internal properties, such as those of generated resource
            // classes, are found; the check below narrows the result to public or internal
            // getters.
            var property = resourceType.GetProperty(resourceName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

            // パブリック、またはアセンブリ内スコープのプロパティのみとする。
            if (property != null)
            {
                var method = property.GetGetMethod(true);
                // IsAssembly is true only for internal members, so private, protected and
                // protected internal getters, and write-only properties, are treated as not found.
                if (method == null || (!method.IsAssembly && !method.IsPublic))
                {
                    property = null;
                }
            }

            if (property == null)
            {
                var message = string.Format(Resources.ErrorResourcePropertyNotFound, resourceName, resourceType.FullName);
                throw new InvalidOperationException(message);
            }

            // Only string-typed properties can supply an alias; a resource of any other type is an
            // error.
            if (property.PropertyType != typeof(string))
            {
                var message = string.Format(Resources.ErrorResourcePropertyNotStringType, resourceType.FullName);
                throw new InvalidOperationException(message);
            }

            // The target is null because the property is static; whatever the property returns,
            // including null, becomes the alias.
            return property.GetValue(null, null) as string;
        }

        #endregion
    }
}
