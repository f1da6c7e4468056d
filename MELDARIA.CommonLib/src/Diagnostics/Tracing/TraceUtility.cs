/*
 * Reflection helpers for trace listeners and trace text. ApplyAttributeValue copies one
 * configuration attribute, held as text in a StringDictionary, onto the property of the same name
 * declared on the listener's own type, converting the text by the property's type code.
 * GetCurrentAttributes lists those property names in several letter cases. GetThreadId formats a
 * given or current managed thread ID, and GetMethodTraceText builds a Japanese sentence naming a
 * method and the alias of a trace kind.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

using MELDARIA.CommonLib.Linq;


namespace MELDARIA.CommonLib.Diagnostics.Tracing
{
    /// <summary>
    /// トレース処理に使用するユーティリティを提供します。
    /// </summary>
    internal static class TraceUtility
    {
        #region Methods

        //*********************************************************************
        /// <summary>
        /// 属性をプロパティに適用します。
        /// </summary>
        /// <param name="listener">トレースを実際に行う <see cref="TraceListener"/> クラス。</param>
        /// <param name="attributes">属性のキーを保持した辞書。</param>
        /// <param name="propertyName">設定対象のプロパティ名。</param>
        //*********************************************************************
        internal static void ApplyAttributeValue(TraceListener listener, StringDictionary attributes, string propertyName)
        {
            // A key that is not present leaves the property unchanged; StringDictionary matches
            // keys without regard to case.
            if (attributes.ContainsKey(propertyName))
            {
                // DeclaredOnly limits the lookup to public instance properties declared on the
                // listener's concrete type, not inherited ones.
                var property = listener.GetType().GetProperty(
                    propertyName,
                    BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public);

                if (property.CanWrite)
                {
                    // Each case below converts the raw text to the property's type with Convert,
                    // which uses the current culture and throws FormatException on text it cannot
                    // parse, such as "abc" for an Int32 property.
                    string stringValue = attributes[propertyName];
                    var type = property.PropertyType;

                    switch (Type.GetTypeCode(type))
                    {
                        case TypeCode.Boolean:
                            // Convert.ToBoolean accepts "true" and "false" in any letter case.
                            property.SetValue(listener, Convert.ToBoolean(stringValue), null);
                            break;

                        case TypeCode.Byte:
                            property.SetValue(listener, Convert.ToByte(stringValue), null);
                            break;

                        case TypeCode.Char:
                            // Convert.ToChar needs a string of exactly one character.
                            property.SetValue(listener, Convert.ToChar(stringValue), null);
                            break;

                        case TypeCode.DBNull:
                            // A DBNull property receives DBNull.Value whatever the text says.
                            property.SetValue(listener, Convert.DBNull, null);
                            break;

                        case TypeCode.DateTime:
                            property.SetValue(listener, Convert.ToDateTime(stringValue), null);
                            break;

                        case TypeCode.Decimal:
                            property.SetValue(listener, Convert.ToDecimal(stringValue), null);
                            break;

                        case TypeCode.Double:
                            property.SetValue(listener, Convert.ToDouble(stringValue), null);
                            break;

                        case TypeCode.Empty:
                            property.SetValue(listener, null, null);
                            break;

                        case TypeCode.Int16:
                            property.SetValue(listener, Convert.ToInt16(stringValue), null);
                            break;

                        case TypeCode.Int32:
                            property.SetValue(listener, Convert.ToInt32(stringValue), null);
                            break;

                        case TypeCode.Int64:
                            property.SetValue(listener, Convert.ToInt64(stringValue), null);
                            break;

                        case TypeCode.SByte:
                            property.SetValue(listener, Convert.ToSByte(stringValue), null);
                            break;

                        case TypeCode.Single:
                            property.SetValue(listener, Convert.ToSingle(stringValue), null);
                            break;

                        case TypeCode.String:
                            property.SetValue(listener, stringValue, null);
                            break;

                        case TypeCode.UInt16:
                            property.SetValue(listener, Convert.ToUInt16(stringValue), null);
                            break;

                        case TypeCode.UInt32:
                            property.SetValue(listener, Convert.ToUInt32(stringValue), null);
                            break;

                        case TypeCode.UInt64:
                            property.SetValue(listener, Convert.ToUInt64(stringValue), null);
                            break;

                        case TypeCode.Object:
                            // Among object types only Encoding is handled; any other
                            // reference-typed property is left as it is.
                            if (type == typeof(Encoding))
                            {
                                Encoding encoding;
                                // A name or code page that TryParseEncoding cannot resolve still
                                // assigns its fallback value, Encoding.Default.
                                Utility.TryParseEncoding(stringValue, out encoding);
                                property.SetValue(listener, encoding, null);
                            }
                            break;
                    }
                }
            }
        }

        //*********************************************************************
        /// <summary>
        /// 指定したプロパティのキー値を取得します。
        /// </summary>
        /// <param name="listener">トレースを実際に行う <see cref="TraceListener"/> クラス。</param>
        /// <returns>プロパティのキー名。</returns>
        //*********************************************************************
        internal static string[] GetCurrentAttributes(TraceListener listener)
        {
            var props = listener.GetType().GetProperties(
                BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty);

            var propNames = props.Select((property) =>
            {
                // For each public instance property declared on the listener's own type, builds
                // four spellings: as declared, all lower case, all upper case, and with only the
                // first letter lowered.
                var keys = new[] {
                    property.Name,
                    property.Name.ToLower(),
                    property.Name.ToUpper(),
                    new string(property.Name.ToCharArray().Select((chr, idx) => (idx.Equals(0) ? char.ToLower(chr) : chr)).ToArray())
                };
                // Grouping by name drops duplicate spellings within one property. For example,
                // Encoding yields Encoding, encoding, ENCODING, encoding before grouping and
                // Encoding, encoding, ENCODING after.
                return keys.GroupBy((name) => name);
            });

            // Flattens the groups to their keys; a name produced by two different properties
            // appears once for each property.
            return propNames.SelectMany((nameGrp) => nameGrp.Select((grp) => grp.Key)).ToArray();
        }

        //*********************************************************************
        /// <summary>
        /// スレッド実行の ID 情報を取得します。
        /// </summary>
        /// <param name="threadId">スレッド ID を表す文字列。数値でない場合は現在のスレッドの ID を使用します。</param>
        /// <param name="format">
        /// <see cref="String.Format(System.String,System.Object)"/> メソッドの引数 format として使用します。
        /// </param>
        /// <returns>スレッド識別 ID 情報。</returns>
        //*********************************************************************
        internal static string GetThreadId(string threadId = null, string format = "{0}")
        {
            string ret = null;

            var id = 0;
            // TryParse fails for null, blank or non-numeric text, so the default argument falls
            // back to the managed ID of the calling thread. Input "12" with format "[{0}]" returns
            // "[12]".
            id = (int.TryParse(threadId, out id)) ? id : Thread.CurrentThread.ManagedThreadId;

            // A null format passed explicitly is replaced by "{0}", which gives just the number.
            var fmt = format ?? "{0}";
            ret = string.Format(fmt, id);
            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// メソッドのトレース文言を生成します。
        /// </summary>
        /// <param name="method">トレース対象のメソッド。</param>
        /// <param name="type">トレースの種類。</param>
        /// <returns>フォーマット文字列。</returns>
        //*********************************************************************
        internal static string GetMethodTraceText(MethodBase method, MethodTraceType type)
        {
            var ret = string.Empty;

            // A null method yields an empty string.
            if (method != null)
            {
                // The alias comes from the FieldAliasAttribute on the enum member; when there is
                // none it is null, and string.Format writes it as empty.
                var typeText = type.GetAlias();
                ret = string.Format("{0}.{1} メソッド {2}。", method.DeclaringType.ToString(), method.Name, typeText);
            }

            return ret;
        }

        #endregion
    }
}
