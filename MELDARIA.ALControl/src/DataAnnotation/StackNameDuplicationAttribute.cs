/*
 * A validation attribute that treats a stack nickname as invalid when ModelFacade reports that
 * name as already existing.
 */
using System.ComponentModel.DataAnnotations;
using System.Windows;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Models;

namespace MELDARIA.ALControl.DataAnnotation
{
    /// <summary>
    /// スタックのニックネームの重複をチェックする<see cref="ValidationAttribute"/>パターンです。
    /// </summary>
    internal sealed class StackNameDuplicationAttribute : ValidationAttribute
    {

        /// <summary>
        /// スタックのニックネームの重複チェックを行います。
        /// </summary>
        /// <param name="value">チェックするスタックのニックネーム</param>
        /// <returns>重複している場合はfalse,それ以外はtrueを返却</returns>
        public sealed override bool IsValid(object value)
        {
            // A non-string value makes this cast throw, while null is passed on to the facade
            // unchanged.
            string name = (string)value;

            // 重複が存在するかをチェックする
            if (ModelFacade.IsExistStackName(name))
            {
                // 重複している
                return false;
            }

            // A name the facade does not know passes.
            return true;
        }

    }
}
