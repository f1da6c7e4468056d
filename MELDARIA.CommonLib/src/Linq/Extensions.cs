/*
 * Extension methods grouped in one partial class. They count digits and check validity for float,
 * double and decimal values, and check strings for byte length, numeric text and format validity.
 * They also search sequences for indexes and duplicates, read the enum alias that
 * FieldAliasAttribute supplies, dump an exception chain as nested text, and return an assembly's
 * file name. Each method stands alone; TraceUtility uses GetAlias for its method trace text. Many
 * return a sentinel such as -1, false, null or an empty string rather than throwing on null or
 * invalid input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace MELDARIA.CommonLib.Linq
{
    /// <summary>
    /// 前提型を拡張する機能を提供します。
    /// </summary>
    public static partial class Extensions
    {
        #region Methods

        //*********************************************************************
        /// <summary>
        /// <see cref="Single"/> が有効な値であるかどうかを判別します。
        /// </summary>
        /// <param name="value">
        /// 値を取得するために使用する <see cref="Single"/>。
        /// </param>
        /// <returns>
        /// 指定した <see cref="Single"/> が有効な値ならば <c>true</c>;
        /// それ以外ならば <c>false</c>。
        /// </returns>
        //*********************************************************************
        public static bool IsValid(this float value)
        {
            // NaN and both infinities are invalid; the digit-count methods below return -1 for
            // them.
            return (!(float.IsNaN(value) || float.IsInfinity(value)));
        }

        //*********************************************************************
        /// <summary>
        /// 浮動小数点数型の整数部の桁数を取得します。
        /// </summary>
        /// <param name="value">桁数を判定する浮動小数点数型。</param>
        /// <returns>浮動小数点数型の整数部桁数。</returns>
        //*********************************************************************
        public static int IntegralLength(this float value)
        {
            if (value.IsValid() == false)
                return (-1);

            // Digits are counted on the default ToString text: Abs drops the minus sign and the
            // part before the first '.' is measured. So -123.45f gives "123" and 3, and 0.5f gives
            // 1.
            return Math.Abs(value).ToString().Split('.').First().Length;
        }

        //*********************************************************************
        /// <summary>
        /// 浮動小数点数型の小数部の桁数を取得します。
        /// </summary>
        /// <param name="value">桁数を判定する浮動小数点数型。</param>
        /// <returns>浮動小数点数型の小数部桁数。</returns>
        //*********************************************************************
        public static int DecimalLength(this float value)
        {
            if (value.IsValid() == false)
                return (-1);

            // Measures the text after the '.', or zero when there is none: 1.25 gives 2 and 3
            // gives 0. The sign needs no stripping because it sits before the point.
            return ((value.ToString()).Split('.').Skip(1).FirstOrDefault() ?? string.Empty).Length;
        }

        //*********************************************************************
        /// <summary>
        /// <see cref="Double"/> が有効な値であるかどうかを判別します。
        /// </summary>
        /// <param name="value">
        /// 値を取得するために使用する <see cref="Double"/>。
        /// </param>
        /// <returns>
        /// 指定した <see cref="Double"/> が有効な値ならば <c>true</c>;
        /// それ以外ならば <c>false</c>。
        /// </returns>
        //*********************************************************************
        public static bool IsValid(this double value)
        {
            return (!(double.IsNaN(value) || double.IsInfinity(value)));
        }

        //*********************************************************************
        /// <summary>
        /// 浮動小数点数型の整数部の桁数を取得します。
        /// </summary>
        /// <param name="value">桁数を判定する浮動小数点数型。</param>
        /// <returns>浮動小数点数型の整数部桁数。</returns>
        //*********************************************************************
        public static int IntegralLength(this double value)
        {
            if (value.IsValid() == false)
                return (-1);

            return Math.Abs(value).ToString().Split('.').First().Length;
        }

        //*********************************************************************
        /// <summary>
        /// 浮動小数点数型の小数部の桁数を取得します。
        /// </summary>
        /// <param name="value">桁数を判定する浮動小数点数型。</param>
        /// <returns>浮動小数点数型の小数部桁数。</returns>
        //*********************************************************************
        public static int DecimalLength(this double value)
        {
            if (value.IsValid() == false)
                return (-1);

            return ((value.ToString()).Split('.').Skip(1).FirstOrDefault() ?? string.Empty).Length;
        }

        //*********************************************************************
        /// <summary>
        /// 固定小数点数型の整数部の桁数を取得します。
        /// </summary>
        /// <param name="value">桁数を判定する固定小数点数型。</param>
        /// <returns>固定小数点数型の整数部桁数。</returns>
        //*********************************************************************
        public static int IntegralLength(this decimal value)
        {
            // Decimal has no NaN or infinity, so no validity check is needed.
            return Math.Abs(value).ToString().Split('.').First().Length;
        }

        //*********************************************************************
        /// <summary>
        /// 固定小数点数型の小数部の桁数を取得します。
        /// </summary>
        /// <param name="value">桁数を判定する固定小数点数型。</param>
        /// <returns>固定小数点数型の小数部桁数。</returns>
        //*********************************************************************
        public static int DecimalLength(this decimal value)
        {
            // Decimal text keeps trailing zeros of its scale, so 1.50m gives 2 while 1.5m gives 1.
            return ((value.ToString()).Split('.').Skip(1).FirstOrDefault() ?? string.Empty).Length;
        }

        //*********************************************************************
        /// <summary>
        /// 文字列の長さをバイト単位で取得します。
        /// </summary>
        /// <param name="value">長さを取得する文字列。</param>
        /// <returns>文字列の長さ（バイト単位）。</returns>
        //*********************************************************************
        public static int ToByteLength(this string value)
        {
            var length = 0;

            if (!string.IsNullOrEmpty(value))
            {
                // Bytes are counted in Shift_JIS, where ASCII characters take one byte and
                // full-width Japanese characters two, so "aあ" gives 3. Null or empty text returns
                // 0 without creating the encoding.
                var encode = Encoding.GetEncoding("Shift_JIS");
                var bytes = encode.GetBytes(value);
                length = bytes.Length;
            }
            return length;
        }

        //*********************************************************************
        /// <summary>
        /// 文字列として指定された値が数値であるかどうかを判別します。
        /// </summary>
        /// <param name="value">
        /// 判別する文字列。
        /// </param>
        /// <param name="style">
        /// 解析操作のパーサ スタイル。
        /// </param>
        /// <returns>
        /// 数値であれば <c>true</c>; それ以外は <c>false</c>。
        /// </returns>
        //*********************************************************************
        public static bool IsNumeric(this string value, NumberStyles style = NumberStyles.Any)
        {
            double dummy;
            // The parsed value is discarded. A null provider means the current culture's symbols,
            // and the default NumberStyles.Any also accepts currency symbols, thousands separators
            // and exponents, so "1,000" counts as numeric in a culture that uses ',' for
            // thousands.
            return (double.TryParse(value, style, null, out dummy));
        }

        //*********************************************************************
        /// <summary>
        /// <see cref="String"/> が <see cref="DateTime"/> に既定の書式に適合しているかどうかを判別します。
        /// </summary>
        /// <param name="value">判別する <see cref="String"/>。</param>
        /// <returns>
        /// 引数として指定された <see cref="String"/> が <see cref="DateTime"/> に適合していれば <c>true</c>; それ以外は <c>false</c>。
        /// </returns>
        //*********************************************************************
        public static bool IsDateTimeFormat(this string value)
        {
            var ret = false;

            try
            {
                var date = DateTime.MinValue;
                // Tests the text as a format string, not as a date: formatting DateTime.MinValue
                // with it throws FormatException only for a malformed format. Most strings pass as
                // custom formats, and null or empty uses the general format and passes; a single
                // letter that is not a standard specifier, such as "x", fails.
                date.ToString(value);
                ret = true;
            }
            catch (FormatException)
            {
            }

            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// <see cref="String"/> が <see cref="Int32"/> に既定の書式に適合しているかどうかを判別します。
        /// </summary>
        /// <param name="value">判別する <see cref="String"/>。</param>
        /// <returns>
        /// 引数として指定された <see cref="String"/> が <see cref="Int32"/> に適合していれば <c>true</c>; それ以外は <c>false</c>。
        /// </returns>
        //*********************************************************************
        public static bool IsInt32Format(this string value)
        {
            var ret = false;

            try
            {
                // Same test for numeric format strings: int.MinValue is formatted and only a
                // FormatException counts as failure, so "N2" or "#,##0" pass.
                int.MinValue.ToString(value);
                ret = true;
            }
            catch (FormatException)
            {
            }

            return ret;
        }

        #endregion
    }

    /// <summary>
    /// シーケンスを拡張する機能を提供します。
    /// </summary>
    public static partial class Extensions
    {
        #region Methods

        //*********************************************************************
        /// <summary>
        /// 指定したシーケンス型の中で最初に出現する指定したインスタンスのインデックスを取得します。
        /// </summary>
        /// <typeparam name="T">
        /// シーケンスの要素型。
        /// </typeparam>
        /// <param name="items">
        /// 処理を行うシーケンス。
        /// </param>
        /// <param name="item">
        /// 探す要素。
        /// </param>
        /// <returns>
        /// コレクションの中で指定した値の範囲で最初に出現する位置のインデックス値が 0 から始まるインデックス番号。
        /// </returns>
        //*********************************************************************
        public static int IndexOf<T>(this IEnumerable<T> items, T item)
        {
            var ret = -1;

            if (items != null)
            {
                // Each call copies the sequence into an array and compares with the type's default
                // equality; a null sequence gives -1 instead of throwing.
                ret = Array.IndexOf(items.ToArray(), item);
            }

            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// 指定したシーケンス型の中で最初に出現する指定したインスタンスのインデックスを取得します。
        /// </summary>
        /// <typeparam name="T">
        /// シーケンスの要素型。
        /// </typeparam>
        /// <param name="items">
        /// 処理を行うシーケンス。
        /// </param>
        /// <param name="item">
        /// 探す要素。
        /// </param>
        /// <param name="startIndex">
        /// 探索を開始するインデックス値。
        /// </param>
        /// <returns>
        /// コレクションの中で指定した値の範囲で最初に出現する位置のインデックス値が 0 から始まるインデックス番号。
        /// </returns>
        //*********************************************************************
        public static int IndexOf<T>(this IEnumerable<T> items, T item, int startIndex)
        {
            var ret = -1;

            if (items != null)
            {
                // Searches from startIndex to the end; a startIndex outside the array makes
                // Array.IndexOf throw ArgumentOutOfRangeException.
                ret = Array.IndexOf(items.ToArray(), item, startIndex);
            }

            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// 指定したシーケンス型の中で最初に出現する指定したインスタンスのインデックスを取得します。
        /// </summary>
        /// <typeparam name="T">
        /// シーケンスの要素型。
        /// </typeparam>
        /// <param name="items">
        /// 処理を行うシーケンス。
        /// </param>
        /// <param name="item">
        /// 探す要素。
        /// </param>
        /// <param name="startIndex">
        /// 探索を開始するインデックス値。
        /// </param>
        /// <param name="count">
        /// 探索に使用する項目数 (例： startIndex が 0 なら 0 から count までを検索する)。
        /// </param>
        /// <returns>
        /// コレクションの中で指定した値の範囲で最初に出現する位置のインデックス値が 0 から始まるインデックス番号。
        /// </returns>
        //*********************************************************************
        public static int IndexOf<T>(this IEnumerable<T> items, T item, int startIndex, int count)
        {
            var ret = -1;

            if (items != null)
            {
                // Checks count elements starting at startIndex: for [a, b, a] with startIndex 1
                // and count 2, indices 1 and 2 are checked and a is found at 2.
                ret = Array.IndexOf(items.ToArray(), item, startIndex, count);
            }

            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// 指定したシーケンス型の中で最後に出現する指定したインスタンスのインデックスを取得します。
        /// </summary>
        /// <typeparam name="T">
        /// シーケンスの要素型。
        /// </typeparam>
        /// <param name="items">
        /// 処理を行うシーケンス。
        /// </param>
        /// <param name="item">
        /// 探す要素。
        /// </param>
        /// <returns>
        /// コレクションの中で指定した値の範囲で最後に出現する位置のインデックス値が 0 から始まるインデックス番号。
        /// </returns>
        //*********************************************************************
        public static int LastIndexOf<T>(this IEnumerable<T> items, T item)
        {
            var ret = -1;

            if (items != null)
            {
                // Scans backward from the last element, so searching [a, b, a] for a gives 2.
                ret = Array.LastIndexOf(items.ToArray(), item);
            }

            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// 指定したシーケンス型の中で最後に出現する指定したインスタンスのインデックスを取得します。
        /// </summary>
        /// <typeparam name="T">
        /// シーケンスの要素型。
        /// </typeparam>
        /// <param name="items">
        /// 処理を行うシーケンス。
        /// </param>
        /// <param name="item">
        /// 探す要素。
        /// </param>
        /// <param name="startIndex">
        /// 探索を開始するインデックス値。
        /// </param>
        /// <returns>
        /// コレクションの中で指定した値の範囲で最後に出現する位置のインデックス値が 0 から始まるインデックス番号。
        /// </returns>
        //*********************************************************************
        public static int LastIndexOf<T>(this IEnumerable<T> items, T item, int startIndex)
        {
            var ret = -1;

            if (items != null)
            {
                // Scans backward from startIndex down to index 0.
                ret = Array.LastIndexOf(items.ToArray(), item, startIndex);
            }

            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// 指定したシーケンス型の中で最後に出現する指定したインスタンスのインデックスを取得します。
        /// </summary>
        /// <typeparam name="T">
        /// シーケンスの要素型。
        /// </typeparam>
        /// <param name="items">
        /// 処理を行うシーケンス。
        /// </param>
        /// <param name="item">
        /// 探す要素。
        /// </param>
        /// <param name="startIndex">
        /// 探索を開始するインデックス値。
        /// </param>
        /// <param name="count">
        /// 探索に使用する項目数 (例： startIndex が 0 なら 0 から count までを検索する)。
        /// </param>
        /// <returns>
        /// コレクションの中で指定した値の範囲で最後に出現する位置のインデックス値が 0 から始まるインデックス番号。
        /// </returns>
        //*********************************************************************
        public static int LastIndexOf<T>(this IEnumerable<T> items, T item, int startIndex, int count)
        {
            var ret = -1;

            if (items != null)
            {
                // The range runs backward and covers count elements ending at startIndex. For [a,
                // b, a, c], item a, startIndex 3 and count 2, indices 3 and 2 are checked and 2 is
                // returned.
                ret = Array.LastIndexOf(items.ToArray(), item, startIndex, count);
            }

            return ret;
        }

        //*********************************************************************
        /// <summary>
        /// 項目内に指定項目が存在するかどうかを判定します。
        /// </summary>
        /// <remarks>
        /// 存在するということは最後列と最初列に同じ項目が存在し、かつ項目数と一意数は等しくないといけないということになります。
        /// </remarks>
        /// <typeparam name="TSource">
        /// シーケンスの要素の型。
        /// </typeparam>
        /// <param name="values">
        /// 処理を行うシーケンス。
        /// </param>
        /// <param name="isCache">
        /// シーケンスを配列に変換し、その値に対して処理を行うかどうか。
        /// </param>
        /// <param name="comparer">
        /// 値を比較する場合に使用する <see cref="IEqualityComparer{T}"/>。
        /// </param>
        /// <returns>
        /// 重複項目が存在するかどうか。存在する場合は <c>true</c>; それ以外は <c>false</c>。
        /// </returns>
        //*********************************************************************
        public static bool IsRepeat<TSource>(this IEnumerable<TSource> values, bool isCache = false, IEqualityComparer<TSource> comparer = null)
        {
            if (values == null)
            {
                return false;
            }

            // Without isCache the sequence is enumerated twice, once by Count and once by
            // Distinct; caching with ToArray enumerates it once, which matters for lazy or
            // one-shot sources.
            var baseValues = ((isCache) ? values.ToArray() : values);

            var allCount = baseValues.Count();
            // A null comparer makes Distinct use default equality. [1, 2, 2] gives 3 against 2, so
            // true; an empty sequence gives 0 against 0, so false.
            var distinctCount = baseValues.Distinct(comparer).Count();

            return (allCount != distinctCount);
        }

        #endregion
    }

    /// <summary>
    /// 列挙体を拡張する機能を提供します。
    /// </summary>
    public static partial class Extensions
    {
        #region Methods

        //*********************************************************************
        /// <summary>
        /// 文字列として対象メンバに付ける表示名を返却します。
        /// </summary>
        /// <param name="enumValue">指定の列挙体の値</param>
        /// <returns>表示名</returns>
        //*********************************************************************
        public static string GetAlias(this Enum enumValue)
        {
            string ret = null;

            if (enumValue != null)
            {
                var type = enumValue.GetType();
                // The field is found by the constant's name from ToString. A value with no single
                // named member, such as a flags combination or an undefined number, finds no
                // field, and the result stays null.
                var fieldInfo = type.GetField(enumValue.ToString(),
                    BindingFlags.IgnoreCase |
                    BindingFlags.DeclaredOnly |
                    BindingFlags.Static |
                    BindingFlags.Public |
                    BindingFlags.GetField);

                if (fieldInfo != null)
                {
                    var attributes = fieldInfo.GetCustomAttributes(typeof(FieldAliasAttribute), true) as FieldAliasAttribute[];
                    if (attributes != null && attributes.Length > 0)
                    {
                        // Only the first FieldAliasAttribute is used; the attribute's constructor
                        // runs during this lookup, so a resource-based alias is read here.
                        ret = attributes[0].Alias;
                    }
                }
            }

            return ret;
        }

        #endregion
    }

    /// <summary>
    /// 例外を拡張する機能を提供します。
    /// </summary>
    public static partial class Extensions
    {
        #region Methods

        //*********************************************************************
        /// <summary>
        /// <see cref="Exception"/> のトレースとして使用する、テキストを出力します。
        /// </summary>
        /// <param name="target">テキストの出力対象になる例外インスタンス。</param>
        /// <param name="headerText">テキストの先頭に挿入される文字列。</param>
        /// <returns>例外データをテキスト形式にした文字列。</returns>
        //*********************************************************************
        public static string ToTraceText(this Exception target, string headerText = null)
        {
            var sb = new StringBuilder();
            // Starts at -1 so the first exception is numbered 0 and gets the heading "# 例外の内容";
            // later ones get "# 内部例外 1", "# 内部例外 2" and so on, in the order they are visited.
            var count = -1;

            var indent = new string(' ', 4);

            // Writes each non-blank line of the text trimmed and prefixed by level times four
            // spaces; null or blank text writes one empty line so the section still has a body. A
            // Message of "a", line break, "b" at level 2 becomes two lines indented by eight
            // spaces.
            Action<string, int> appendTextLines = (text, level) =>
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    sb.AppendLine();
                }
                else
                {
                    var lines = text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    if (lines == null || lines.Length == 0)
                        return;

                    foreach (var line in lines.Where((x) => (!string.IsNullOrWhiteSpace(x))))
                    {
                        for (int i = 0; i < level; i++)
                        {
                            sb.Append(indent);
                        }

                        sb.AppendLine(line.Trim());
                    }
                }
            };

            // Declared first as null so the lambda below can call itself; it walks the chain depth
            // first.
            Action<Exception> create = null;
            create = (ex) =>
            {
                if (ex == null)
                    return;

                count++;

                var explain = (count == 0) ? "# 例外の内容" : string.Format("# 内部例外 {0}", count);
                sb.AppendLine(explain);

                sb.AppendLine("{");
                {
                    sb.Append(indent).AppendLine("[Exception]");
                    appendTextLines(ex.GetType().FullName, 2);

                    sb.Append(indent).AppendLine("[Source]");
                    appendTextLines(ex.Source, 2);

                    sb.Append(indent).AppendLine("[Message]");
                    appendTextLines(ex.Message, 2);

                    sb.Append(indent).AppendLine("[Stack Trace]");
                    appendTextLines(ex.StackTrace, 2);
                }
                sb.AppendLine("}");

                // A plain exception follows its InnerException. An AggregateException instead
                // visits each of its InnerExceptions in turn, each with its own nested chain, and
                // its InnerException is not followed separately.
                var ae = ex as AggregateException;
                if (ae == null)
                {
                    create(ex.InnerException);
                    return;
                }

                if (ae.InnerExceptions == null || ae.InnerExceptions.Count <= 0)
                    return;

                foreach (var inner in ae.InnerExceptions)
                {
                    create(inner);
                }
            };

            create(target);

            // A null target writes nothing, so no header is added and the result is empty;
            // otherwise the header and a newline go before the first block.
            if (sb.Length > 0 && !string.IsNullOrWhiteSpace(headerText))
            {
                sb.Insert(0, Environment.NewLine).Insert(0, headerText);
            }

            // Removes the line break left after the final closing brace.
            return sb.ToString().TrimEnd('\r', '\n');
        }

        #endregion
    }

    public static partial class Extensions
    {
        #region Methods

        /// <summary>
        /// Returns the file name part of the assembly's CodeBase, with or without its extension: a
        /// code base ending in Sample.dll gives Sample, or Sample.dll when isAddExtension is true.
        /// A null assembly or a null CodeBase gives an empty string.
        /// </summary>
        public static string GetFileName(this Assembly assembly, bool isAddExtension = false)
        {
            string ret = string.Empty;

            if (assembly != null)
            {
                var codeBase = (assembly.CodeBase ?? string.Empty);
                ret = (isAddExtension) ? System.IO.Path.GetFileName(codeBase) : System.IO.Path.GetFileNameWithoutExtension(codeBase);
            }

            return ret;
        }

        #endregion
    }
}
