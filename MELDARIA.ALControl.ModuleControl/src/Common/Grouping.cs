/*
 * Group numbers 1 to 16 plus None; values are implicit, so None is 0 and each Dnn member equals
 * nn, for example D07 is 7.
 */
namespace MELDARIA.ALControl.ModuleControl.Common
{
    /// <summary>
    /// グループ番号です（<see cref="Converters.GroupingBackgroundConverter"/>が int から変換します）。
    /// </summary>
    public enum Grouping
    {
        /// <summary>グループなし</summary>
        None,
        D01,
        D02,
        D03,
        D04,
        D05,
        D06,
        D07,
        D08,
        D09,
        D10,
        D11,
        D12,
        D13,
        D14,
        D15,
        D16
    }
}
