/*
 * Gives each derived type T a static Default instance whose writable string properties hold their
 * own names. The base constructor reflects over the runtime type, so it fills properties declared
 * in the derived class, including non-public ones and ones with private setters. For example, a
 * derived property public string Red { get; set; } reads "Red" through Default.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace MELDARIA.CommonLib.Base
{
    //*************************************************************************
    /// <summary>
    /// 列挙型定数の名前を取得可能な列挙型定数抽象クラスです。
    /// </summary>
    /// <typeparam name="T">派生クラスの型を指定する</typeparam>
    //*************************************************************************
    public abstract class EnumStringBase<T> where T : EnumStringBase<T>, new()
    {
        //*********************************************************************
        /// <summary>
        /// コンストラクタ。書き込み可能な文字列型プロパティに、そのプロパティ名を設定します。
        /// </summary>
        //*********************************************************************
        public EnumStringBase()
        {
            PropertyInfo[] pis = this.GetType().GetProperties(
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetProperty);

            foreach (var pi in pis)
            {
                if (pi.PropertyType.Equals(typeof(String)) && pi.CanWrite)
                {
                    pi.SetValue(this, pi.Name, null);
                }
            }
        }

        /// <summary>
        /// Created once for each closed generic type during type initialization; the new()
        /// constraint requires derived classes to have a public parameterless constructor.
        /// </summary>
        public static readonly T Default = new T();
    }
}
