/*
 * Builds a context menu of selectable Q settings for one filter. The constructor picks one of
 * seven static tables from the filter kind and the display mode. It then passes each QMenuElement,
 * in table order, to AddQItem, which makes a MenuItem whose RoutedCommand is named by the
 * element's Q index. Entries flagged TopMenu go straight onto the menu, and each run of unflagged
 * entries after them is grouped into a submenu headed by the run's first label. A click reaches
 * cmdBind_Executed, which turns the command name back into an integer and passes it to the
 * Func<int, bool> callback. The header is only a label; the index is what gets sent.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using MELDARIA.EQCtrl.Logic;

namespace MELDARIA.EQCtrl
{
    /// <summary>
    /// Q設定用コンテキストメニュー
    /// </summary>
    public class QMenu : ContextMenu
    {
        #region フィールド

        /// <summary>
        /// Qメニュー(ファイン)
        /// </summary>
        static readonly QMenuElement[] m_aryFineQMenu =
        {
            new QMenuElement("0.267", 0, true),
            new QMenuElement("0.276", 1, false),
            new QMenuElement("0.285", 2, false),
            new QMenuElement("0.295", 3, false),
            new QMenuElement("0.305", 4, false),
            new QMenuElement("0.315", 5, false),
            new QMenuElement("0.326", 6, false),
            new QMenuElement("0.338", 7, false),
            new QMenuElement("0.350", 8, false),
            new QMenuElement("0.362", 9, false),
            new QMenuElement("0.376", 10, false),
            new QMenuElement("0.389", 11, false),
            new QMenuElement("0.404", 12, false),
            new QMenuElement("0.419", 13, false),
            new QMenuElement("0.436", 14, false),
            new QMenuElement("0.453", 15, false),
            new QMenuElement("0.471", 16, false),
            new QMenuElement("0.490", 17, false),
            new QMenuElement("0.511", 18, false),
            new QMenuElement("0.532", 19, false),
            new QMenuElement("0.556", 20, false),
            new QMenuElement("0.581", 21, false),
            new QMenuElement("0.607", 22, false),
            new QMenuElement("0.636", 23, false),
            new QMenuElement("0.667", 24, true),
            new QMenuElement("0.683", 25, false),
            new QMenuElement("0.700", 26, false),
            new QMenuElement("0.718", 27, false),
            new QMenuElement("0.736", 28, false),
            new QMenuElement("0.756", 29, false),
            new QMenuElement("0.776", 30, false),
            new QMenuElement("0.797", 31, false),
            new QMenuElement("0.819", 32, false),
            new QMenuElement("0.843", 33, false),
            new QMenuElement("0.867", 34, false),
            new QMenuElement("0.893", 35, false),
            new QMenuElement("0.920", 36, false),
            new QMenuElement("0.948", 37, false),
            new QMenuElement("0.979", 38, false),
            new QMenuElement("1.011", 39, false),
            new QMenuElement("1.044", 40, false),
            new QMenuElement("1.080", 41, false),
            new QMenuElement("1.119", 42, false),
            new QMenuElement("1.160", 43, false),
            new QMenuElement("1.204", 44, false),
            new QMenuElement("1.250", 45, false),
            new QMenuElement("1.301", 46, false),
            new QMenuElement("1.355", 47, false),
            new QMenuElement("1.414", 48, true),
            new QMenuElement("1.445", 49, false),
            new QMenuElement("1.478", 50, false),
            new QMenuElement("1.512", 51, false),
            new QMenuElement("1.548", 52, false),
            new QMenuElement("1.585", 53, false),
            new QMenuElement("1.624", 54, false),
            new QMenuElement("1.665", 55, false),
            new QMenuElement("1.707", 56, false),
            new QMenuElement("1.752", 57, false),
            new QMenuElement("1.800", 58, false),
            new QMenuElement("1.850", 59, false),
            new QMenuElement("1.902", 60, false),
            new QMenuElement("1.958", 61, false),
            new QMenuElement("2.016", 62, false),
            new QMenuElement("2.079", 63, false),
            new QMenuElement("2.145", 64, false),
            new QMenuElement("2.215", 65, false),
            new QMenuElement("2.290", 66, false),
            new QMenuElement("2.371", 67, false),
            new QMenuElement("2.456", 68, false),
            new QMenuElement("2.549", 69, false),
            new QMenuElement("2.648", 70, false),
            new QMenuElement("2.755", 71, false),
            new QMenuElement("2.871", 72, true),
            new QMenuElement("2.997", 73, false),
            new QMenuElement("3.134", 74, false),
            new QMenuElement("3.285", 75, false),
            new QMenuElement("3.450", 76, false),
            new QMenuElement("3.633", 77, false),
            new QMenuElement("3.836", 78, false),
            new QMenuElement("4.063", 79, false),
            new QMenuElement("4.318", 80, true),
            new QMenuElement("4.608", 81, false),
            new QMenuElement("4.938", 82, false),
            new QMenuElement("5.319", 83, false),
            new QMenuElement("5.764", 84, false),
            new QMenuElement("6.289", 85, false),
            new QMenuElement("6.919", 86, false),
            new QMenuElement("7.689", 87, false),
            new QMenuElement("8.651", 88, true),
            new QMenuElement("9.889", 89, false),
            new QMenuElement("11.538", 90, false),
            new QMenuElement("13.847", 91, false),
            new QMenuElement("17.310", 92, true),
            new QMenuElement("23.081", 93, false),
            new QMenuElement("34.623", 94, false),
            new QMenuElement("69.249", 95, false)
        };

        /// <summary>
        /// Q値メニュー(ファイン)オクターブ表示用(分数)
        /// </summary>
        static readonly QMenuElement[] m_aryFineOctBandMenu =
        {
            new QMenuElement("4", 0, true),
            new QMenuElement("47/12", 1, false),
            new QMenuElement("23/6", 2, false),
            new QMenuElement("15/4", 3, false),
            new QMenuElement("11/3", 4, false),
            new QMenuElement("43/12", 5, false),
            new QMenuElement("7/2", 6, false),
            new QMenuElement("41/12", 7, false),
            new QMenuElement("10/3", 8, false),
            new QMenuElement("13/4", 9, false),
            new QMenuElement("19/6", 10, false),
            new QMenuElement("37/12", 11, false),
            new QMenuElement("3", 12, false),
            new QMenuElement("35/12", 13, false),
            new QMenuElement("17/6", 14, false),
            new QMenuElement("11/4", 15, false),
            new QMenuElement("8/3", 16, false),
            new QMenuElement("31/12", 17, false),
            new QMenuElement("5/2", 18, false),
            new QMenuElement("29/12", 19, false),
            new QMenuElement("7/3", 20, false),
            new QMenuElement("9/4", 21, false),
            new QMenuElement("13/6", 22, false),
            new QMenuElement("25/12", 23, false),
            new QMenuElement("2", 24, true),
            new QMenuElement("47/24", 25, false),
            new QMenuElement("23/12", 26, false),
            new QMenuElement("15/8", 27, false),
            new QMenuElement("11/6", 28, false),
            new QMenuElement("43/24", 29, false),
            new QMenuElement("7/4", 30, false),
            new QMenuElement("41/24", 31, false),
            new QMenuElement("5/3", 32, false),
            new QMenuElement("13/8", 33, false),
            new QMenuElement("19/12", 34, false),
            new QMenuElement("37/24", 35, false),
            new QMenuElement("3/2", 36, false),
            new QMenuElement("35/24", 37, false),
            new QMenuElement("17/12", 38, false),
            new QMenuElement("11/8", 39, false),
            new QMenuElement("4/3", 40, false),
            new QMenuElement("31/24", 41, false),
            new QMenuElement("5/4", 42, false),
            new QMenuElement("29/24", 43, false),
            new QMenuElement("7/6", 44, false),
            new QMenuElement("9/8", 45, false),
            new QMenuElement("13/12", 46, false),
            new QMenuElement("25/24", 47, false),
            new QMenuElement("1", 48, true),
            new QMenuElement("47/48", 49, false),
            new QMenuElement("23/24", 50, false),
            new QMenuElement("15/16", 51, false),
            new QMenuElement("11/12", 52, false),
            new QMenuElement("43/48", 53, false),
            new QMenuElement("7/8", 54, false),
            new QMenuElement("41/48", 55, false),
            new QMenuElement("5/6", 56, false),
            new QMenuElement("13/16", 57, false),
            new QMenuElement("19/24", 58, false),
            new QMenuElement("37/48", 59, false),
            new QMenuElement("3/4", 60, false),
            new QMenuElement("35/48", 61, false),
            new QMenuElement("17/24", 62, false),
            new QMenuElement("11/16", 63, false),
            new QMenuElement("2/3", 64, false),
            new QMenuElement("31/48", 65, false),
            new QMenuElement("5/8", 66, false),
            new QMenuElement("29/48", 67, false),
            new QMenuElement("7/12", 68, false),
            new QMenuElement("9/16", 69, false),
            new QMenuElement("13/24", 70, false),
            new QMenuElement("25/48", 71, false),
            new QMenuElement("1/2", 72, true),
            new QMenuElement("23/48", 73, false),
            new QMenuElement("11/24", 74, false),
            new QMenuElement("7/16", 75, false),
            new QMenuElement("10/24", 76, false),
            new QMenuElement("19/48", 77, false),
            new QMenuElement("3/8", 78, false),
            new QMenuElement("17/48", 79, false),
            new QMenuElement("1/3", 80, true),
            new QMenuElement("5/16", 81, false),
            new QMenuElement("7/24", 82, false),
            new QMenuElement("13/48", 83, false),
            new QMenuElement("1/4", 84, false),
            new QMenuElement("11/48", 85, false),
            new QMenuElement("5/24", 86, false),
            new QMenuElement("3/16", 87, false),
            new QMenuElement("1/6", 88, true),
            new QMenuElement("7/48", 89, false),
            new QMenuElement("1/8", 90, false),
            new QMenuElement("5/48", 91, false),
            new QMenuElement("1/12", 92, true),
            new QMenuElement("1/16", 93, false),
            new QMenuElement("1/24", 94, false),
            new QMenuElement("1/48", 95, false)
        };

        /// <summary>
        /// Q値メニュー(ファイン)オクターブ表示用(10進数)
        /// </summary>
        static readonly QMenuElement[] m_aryFineOctBand2Menu =
        {
            new QMenuElement("4.000", 0, true),
            new QMenuElement("3.917", 1, false),
            new QMenuElement("3.833", 2, false),
            new QMenuElement("3.750", 3, false),
            new QMenuElement("3.667", 4, false),
            new QMenuElement("3.583", 5, false),
            new QMenuElement("3.500", 6, false),
            new QMenuElement("3.417", 7, false),
            new QMenuElement("3.333", 8, false),
            new QMenuElement("3.250", 9, false),
            new QMenuElement("3.167", 10, false),
            new QMenuElement("3.083", 11, false),
            new QMenuElement("3.000", 12, false),
            new QMenuElement("2.917", 13, false),
            new QMenuElement("2.833", 14, false),
            new QMenuElement("2.750", 15, false),
            new QMenuElement("2.667", 16, false),
            new QMenuElement("2.583", 17, false),
            new QMenuElement("2.500", 18, false),
            new QMenuElement("2.417", 19, false),
            new QMenuElement("2.333", 20, false),
            new QMenuElement("2.250", 21, false),
            new QMenuElement("2.167", 22, false),
            new QMenuElement("2.083", 23, false),
            new QMenuElement("2.000", 24, true),
            new QMenuElement("1.958", 25, false),
            new QMenuElement("1.917", 26, false),
            new QMenuElement("1.875", 27, false),
            new QMenuElement("1.833", 28, false),
            new QMenuElement("1.792", 29, false),
            new QMenuElement("1.750", 30, false),
            new QMenuElement("1.708", 31, false),
            new QMenuElement("1.667", 32, false),
            new QMenuElement("1.625", 33, false),
            new QMenuElement("1.583", 34, false),
            new QMenuElement("1.542", 35, false),
            new QMenuElement("1.500", 36, false),
            new QMenuElement("1.458", 37, false),
            new QMenuElement("1.417", 38, false),
            new QMenuElement("1.375", 39, false),
            new QMenuElement("1.333", 40, false),
            new QMenuElement("1.292", 41, false),
            new QMenuElement("1.250", 42, false),
            new QMenuElement("1.208", 43, false),
            new QMenuElement("1.167", 44, false),
            new QMenuElement("1.125", 45, false),
            new QMenuElement("1.083", 46, false),
            new QMenuElement("1.042", 47, false),
            new QMenuElement("1.000", 48, true),
            new QMenuElement("0.979", 49, false),
            new QMenuElement("0.958", 50, false),
            new QMenuElement("0.938", 51, false),
            new QMenuElement("0.917", 52, false),
            new QMenuElement("0.896", 53, false),
            new QMenuElement("0.875", 54, false),
            new QMenuElement("0.854", 55, false),
            new QMenuElement("0.833", 56, false),
            new QMenuElement("0.813", 57, false),
            new QMenuElement("0.792", 58, false),
            new QMenuElement("0.771", 59, false),
            new QMenuElement("0.750", 60, false),
            new QMenuElement("0.729", 61, false),
            new QMenuElement("0.708", 62, false),
            new QMenuElement("0.688", 63, false),
            new QMenuElement("0.667", 64, false),
            new QMenuElement("0.646", 65, false),
            new QMenuElement("0.625", 66, false),
            new QMenuElement("0.604", 67, false),
            new QMenuElement("0.583", 68, false),
            new QMenuElement("0.563", 69, false),
            new QMenuElement("0.542", 70, false),
            new QMenuElement("0.521", 71, false),
            new QMenuElement("0.500", 72, true),
            new QMenuElement("0.479", 73, false),
            new QMenuElement("0.458", 74, false),
            new QMenuElement("0.438", 75, false),
            new QMenuElement("0.417", 76, false),
            new QMenuElement("0.396", 77, false),
            new QMenuElement("0.375", 78, false),
            new QMenuElement("0.354", 79, false),
            new QMenuElement("0.333", 80, true),
            new QMenuElement("0.313", 81, false),
            new QMenuElement("0.292", 82, false),
            new QMenuElement("0.271", 83, false),
            new QMenuElement("0.250", 84, false),
            new QMenuElement("0.229", 85, false),
            new QMenuElement("0.208", 86, false),
            new QMenuElement("0.188", 87, false),
            new QMenuElement("0.167", 88, true),
            new QMenuElement("0.146", 89, false),
            new QMenuElement("0.125", 90, false),
            new QMenuElement("0.104", 91, false),
            new QMenuElement("0.083", 92, true),
            new QMenuElement("0.063", 93, false),
            new QMenuElement("0.042", 94, false),
            new QMenuElement("0.021", 95, false)
        };

        /// <summary>
        /// Qメニュー(荒)
        /// </summary>
        static readonly QMenuElement[] m_aryCoarseQMenu =
        {
            new QMenuElement("0.500", 0, true),
            new QMenuElement("0.506", 1, false),
            new QMenuElement("0.5097", 2, false),
            new QMenuElement("0.5103", 3, false),
            new QMenuElement("0.518", 4, false),
            new QMenuElement("0.521", 5, false),
            new QMenuElement("0.532", 6, false),
            new QMenuElement("0.541", 7, false),
            new QMenuElement("0.555", 8, false),
            new QMenuElement("0.560", 9, false),
            new QMenuElement("0.564", 10, false),
            new QMenuElement("0.577", 11, false),
            new QMenuElement("0.601", 12, false),
            new QMenuElement("0.611", 13, false),
            new QMenuElement("0.618", 14, false),
            new QMenuElement("0.661", 15, false),
            new QMenuElement("0.691", 16, false),
            new QMenuElement("0.707", 17, true),
            new QMenuElement("0.711", 18, false),
            new QMenuElement("0.802", 19, false),
            new QMenuElement("0.806", 20, false),
            new QMenuElement("0.900", 21, false),
            new QMenuElement("0.917", 22, false),
            new QMenuElement("1.000", 23, true),
            new QMenuElement("1.023", 24, false),
            new QMenuElement("1.126", 25, false),
            new QMenuElement("1.226", 26, false),
            new QMenuElement("1.274", 27, false),
            new QMenuElement("1.307", 28, false),
            new QMenuElement("1.325", 29, false),
            new QMenuElement("1.432", 30, true),
            new QMenuElement("1.450", 31, false),
            new QMenuElement("1.505", 32, false),
            new QMenuElement("1.559", 33, false),
            new QMenuElement("1.606", 34, false),
            new QMenuElement("1.607", 35, false),
            new QMenuElement("1.618", 36, false),
            new QMenuElement("1.687", 37, true),
            new QMenuElement("1.692", 38, false),
            new QMenuElement("1.719", 39, false),
            new QMenuElement("1.758", 40, false),
            new QMenuElement("1.781", 41, false),
            new QMenuElement("1.825", 42, false),
            new QMenuElement("1.835", 43, false),
            new QMenuElement("1.908", 44, true),
            new QMenuElement("1.932", 45, false),
            new QMenuElement("1.956", 46, false),
            new QMenuElement("2.053", 47, false),
            new QMenuElement("2.192", 48, false),
            new QMenuElement("2.247", 49, false),
            new QMenuElement("2.563", 50, false)
        };

        /// <summary>
        /// Qメニュー(ノッチ)
        /// </summary>
        static readonly QMenuElement[] m_aryNotchQMenu =
        {
            new QMenuElement("8.651", 88, true),
            new QMenuElement("9.889", 89, true),
            new QMenuElement("11.538", 90, true),
            new QMenuElement("13.847", 91, true),
            new QMenuElement("17.310", 92, true),
            new QMenuElement("23.081", 93, true),
            new QMenuElement("34.623", 94, true),
            new QMenuElement("69.249", 95, true)
        };

        /// <summary>
        /// Q値メニュー(ノッチ)オクターブ表示用(分数)
        /// </summary>
        static readonly QMenuElement[] m_aryNotchOctBandMenu =
        {
            new QMenuElement("1/6", 88, true),
            new QMenuElement("7/48", 89, true),
            new QMenuElement("1/8", 90, true),
            new QMenuElement("5/48", 91, true),
            new QMenuElement("1/12", 92, true),
            new QMenuElement("1/16", 93, true),
            new QMenuElement("1/24", 94, true),
            new QMenuElement("1/48", 95, true)
        };

        /// <summary>
        /// Q値メニュー(ノッチ)オクターブ表示用(10進数)
        /// </summary>
        static readonly QMenuElement[] m_aryNotchOctBand2Menu =
        {
            new QMenuElement("0.167", 88, true),
            new QMenuElement("0.146", 89, true),
            new QMenuElement("0.125", 90, true),
            new QMenuElement("0.104", 91, true),
            new QMenuElement("0.083", 92, true),
            new QMenuElement("0.063", 93, true),
            new QMenuElement("0.042", 94, true),
            new QMenuElement("0.021", 95, true)
        };
        /// <summary>
        /// 現在のフィルタ種類
        /// </summary>
        private FILTERKIND m_fkCurrent;
        /// <summary>
        /// 現在のQ値インデックス
        /// </summary>
        private int m_nCurrentQIndex;
        /// <summary>
        /// Q値設定デリゲート
        /// </summary>
        private Func<int, bool> m_dlgSetQIndex;

        #endregion

        #region 構築/消滅
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fkCurrent">フィルタ種類</param>
        /// <param name="nCurrentQIndex">Qインデックス</param>
        /// <param name="dlgSetQIndex">Q値設定デリゲート</param>
        /// <param name="nDispMode">Q値表示単位切り替え</param>
        public QMenu(
            FILTERKIND fkCurrent, 
            int nCurrentQIndex,
            Func<int, bool> dlgSetQIndex,
            QDispMode nDispMode)
        {
            try
            {
                m_fkCurrent = fkCurrent;
                // The current index must be stored before the loop below runs, because AddQItem
                // compares each element's index with it to set the check mark.
                m_nCurrentQIndex = nCurrentQIndex;
                // The callback is only invoked from cmdBind_Executed, and its bool result is never
                // read in this class.
                m_dlgSetQIndex = dlgSetQIndex;

                this.FontSize = 11.0;

                //qが
                //1(ファイン/ハイカット)
                //または
                //8(ファイン/ローカット)
                //の場合は、ファインＱ表示
                QMenuElement[] qMenu = null;
                // PEQ and APF use the 96-entry fine tables (indices 0 to 95), and HPF12 and LPF12
                // use the 51-entry coarse table (indices 0 to 50). Notch uses the 8-entry notch
                // tables. Any other FILTERKIND matches no case, so qMenu stays null and the menu
                // is returned with no items.
                switch (m_fkCurrent)
                {
                    case MELDARIA.EQCtrl.Logic.FILTERKIND.PEQ:
                    // PEQ and APF share this branch, because the empty PEQ label falls through to
                    // the APF label.
                    case MELDARIA.EQCtrl.Logic.FILTERKIND.APF:

                        // The three fine tables line up entry by entry: the same index at the same
                        // position and the same TopMenu flags at indices 0, 24, 48, 72, 80, 88 and
                        // 92. They differ only in header text, so changing the display mode
                        // changes the labels but never the index a click sends. For example, index
                        // 24 is labelled "0.667", "2" or "2.000". A mode outside these three cases
                        // leaves qMenu null.
                        switch (nDispMode)
                        {
                            case QDispMode.QValueDecimal:
                                // Decimal labels rise from "0.267" at index 0 to "69.249" at index
                                // 95. They are shown as text and never parsed.
                                qMenu = m_aryFineQMenu;
                                break;

                            case QDispMode.OctBandFraction:
                                // Fraction labels fall from "4" at index 0 to "1/48" at index 95.
                                // Like every header, they are plain strings and nothing here
                                // converts them to numbers.
                                qMenu = m_aryFineOctBandMenu;
                                break;

                            case QDispMode.OctBandDecimal:
                                // The same positions labelled with three-decimal numbers, falling
                                // from "4.000" at index 0 to "0.021" at index 95.
                                qMenu = m_aryFineOctBand2Menu;
                                break;
                        }

                        break;

                    //qが
                    //4(1ｵｸﾀｰﾌﾞｱｯﾌﾟ)
                    //または
                    //5(1ｵｸﾀｰﾌﾞﾀﾞｳﾝ)
                    //の場合は、荒Ｑ表示
                    case MELDARIA.EQCtrl.Logic.FILTERKIND.HPF12:
                    case MELDARIA.EQCtrl.Logic.FILTERKIND.LPF12:
                        // The coarse table is chosen whatever nDispMode is, so these filters
                        // always show decimal labels. Its top-level entries are indices 0, 17, 23,
                        // 30, 37 and 44, and the rest go into submenus. Its indices stop at 50, so
                        // a current index above 50 leaves no item checked.
                        qMenu = m_aryCoarseQMenu;
                        break;

                    //9(ノッチ)の場合は、ノッチＱ表示
                    case MELDARIA.EQCtrl.Logic.FILTERKIND.Notch:

                        // Each notch table holds the eight entries from positions 88 to 95 of the
                        // matching fine table, with the same headers and indices, but every one is
                        // flagged TopMenu. The notch menu is therefore a flat list of eight items
                        // with no submenus or separators.
                        switch (nDispMode)
                        {
                            case QDispMode.QValueDecimal:
                                // Notch labels in decimal, from "8.651" at index 88 to "69.249" at
                                // index 95.
                                qMenu = m_aryNotchQMenu;
                                break;

                            case QDispMode.OctBandFraction:
                                // Notch labels as fractions, from "1/6" at index 88 to "1/48" at
                                // index 95.
                                qMenu = m_aryNotchOctBandMenu;
                                break;

                            case QDispMode.OctBandDecimal:
                                // Notch labels as three-decimal numbers, from "0.167" at index 88
                                // to "0.021" at index 95.
                                qMenu = m_aryNotchOctBand2Menu;
                                break;
                        }
                        break;
                }

                //該当メニューがなければなにもしない。
                if (qMenu != null)
                {
                    // Order matters here: AddQItem places each non-top element into the submenu
                    // most recently opened, so the tables must list each top entry before the
                    // entries it heads.
                    foreach (QMenuElement qe in qMenu)
                    {
                        // Each element adds one MenuItem and one CommandBinding. Submenu headers
                        // and separators are extra items that AddQItem creates on its own.
                        AddQItem(qe.Header, qe.QIndex, qe.TopMenu);
                    }
                }


                
            }
            catch (Exception ex)
            {
                // Logged and rethrown, so an error in table selection or item creation reaches the
                // code that builds the menu instead of showing a partial list.
                WPFHelper.LoggingHelper.ErrorLog(ex);
                throw ex;
            }
        }

        #endregion

        #region デリゲート(Commmand)

        /// <summary>
        /// コマンド メニューの [実行] ボタンの処理
        /// メニュークリック時にQ設定のデリゲートを実行する。
        /// (非UIスレッドからの動作を想定しているため、updateUI()等は無し)
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        private void cmdBind_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Convert.ToInt32 reverses the nQIndex.ToString() used as the command name in
            // AddQItem; for example, clicking the "0.667" fine entry sends 24. A non-numeric name,
            // or an exception thrown by the callback, ends in the catch below, where it is only
            // logged.
            try
            {
                //コマンド実行の場合はRoutedCommandで送信されるので、サブメニュークリック以外をはじく。
                RoutedCommand command = e.Command as RoutedCommand;

                //Nullの場合は何もしない
                if (command != null) 
                {
                    //コマンド名をQインデックス値として取り出す
                    int nQIndex = Convert.ToInt32(command.Name);
                    //Q値設定のデリゲートを叩く
                    m_dlgSetQIndex(nQIndex);
                }
            }
            catch (Exception ex)
            {
                //非UIスレッドからの動作を想定していること、
                //ここはデリゲート側のロギングがそのまま行われる。
                //加えて、ここはLIVETの仕様でvoidメソッドでなければならないため
                //throwができない。
                WPFHelper.LoggingHelper.ErrorLog(ex);

            }
        }

        /// <summary>
        /// コマンド メニューの [実行可能] ボタンの処理
        /// 常に実行可能とする。
        /// Executedはこのメソッドがtrueを返した際に実行される。
        /// </summary>
        private void cmdBind_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Every command reports that it can execute, so no entry is ever greyed out; the
            // current selection is marked by its check, not by being disabled.
            e.CanExecute = true;
        }

        #endregion

        #region メソッド

        /// <summary>
        /// Q設定メニューの生成＆設定
        /// </summary>
        /// <param name="sHeader">メニューのテキスト</param>
        /// <param name="nQIndex">新しいQ設定値</param>
        /// <param name="bTopMenu">一番上に表示するメニューか</param>
        void AddQItem(
            string sHeader,
            int nQIndex,
            bool bTopMenu)
        {
            //メニュー用コマンドを作成
            RoutedCommand rcmdMenu = new RoutedCommand(nQIndex.ToString(), typeof(QMenu));

            //コマンドとイベントの紐付け
            CommandBinding cmdBinding = new CommandBinding(rcmdMenu);
            // Every item shares the same two handlers, so the command name, made from nQIndex, is
            // the only link between a clicked item and the index that gets sent.
            cmdBinding.Executed += cmdBind_Executed;
            cmdBinding.CanExecute += cmdBind_CanExecute;

            //Qメニューの作成
            MenuItem mnuQ = new MenuItem();
            mnuQ.Header = sHeader;
            // The command is the only action on the item; there is no Click handler, so selection
            // works only through the routed command.
            mnuQ.Command = rcmdMenu;
            // Only the item whose index equals the stored current index is checked, whether it
            // sits at top level or inside a submenu. Submenu headers are never checked, so the
            // current value may be visible only after opening a submenu.
            if (m_nCurrentQIndex == nQIndex) { mnuQ.IsChecked = true; }//トグルを発生させる。
            // Top entries are appended at the end of the menu, after any earlier submenu header
            // and its separator.
            if (bTopMenu)//表示位置が先頭
            {
                this.Items.Add(mnuQ);//Qメニューの追加
            }
            //表示位置が先頭以外
            else
            {
                // bFlag records whether this entry needs a new submenu header, as opposed to
                // joining the one already at the end of the menu.
                bool bFlag = false;
                //最後の要素がサブメニュー形式でなければ、新たにサブメニューを作る
                if (this.Items.Count < 2) bFlag = true;
                else
                {
                    // When the menu ends with a header followed by a separator, Items[Count - 2]
                    // is that header. After a top entry, the same slot holds a Separator (not a
                    // MenuItem) or an earlier childless top item. Both of those cases open a new
                    // submenu, because the entry must not be added to them.
                    MenuItem mnuWk = this.Items[this.Items.Count - 2] as MenuItem;
                    // A MenuItem with no children is an earlier top entry, not a submenu header,
                    // so it counts as "no open submenu".
                    if (mnuWk == null || mnuWk.Items.Count < 1)
                    {
                        bFlag = true;
                    }
                }

                // Trace with the fine decimal table: index 0 is top, so Items becomes [0.267].
                // Index 1 finds Count 1 and adds a header "0.276 -> " plus a separator. Indices 2
                // to 23 find that header at Count - 2 and join it. Index 24 is top and goes after
                // the separator. Index 25 then sees the separator at Count - 2 and opens "0.683 ->
                // ".
                if (bFlag)
                {
                    //Q表示位置調整用メニューの設定
                    MenuItem mnuQWork = new MenuItem();
                    // The header repeats the label of the run's first entry, which also appears as
                    // the first child inside it. The header itself has no command bound, so only
                    // its children send an index.
                    mnuQWork.Header = string.Format("{0} -> ", sHeader); 
                    // The header is added before the separator, so it sits at Count - 2, where
                    // both the check above and the lookup below expect to find it.
                    this.Items.Add(mnuQWork);

                    //Q表示位置調整用区切り線設定
                    this.Items.Add(new Separator());

                }

                // At this point the item at Count - 2 is a submenu header, either just created or
                // reused from an earlier entry of the same run, and the new item is appended to
                // its children.
                MenuItem mnuWk2 = this.Items[this.Items.Count - 2] as MenuItem;
                mnuWk2.Items.Add(mnuQ);//Qメニューの追加
            }

            // The binding is added to this menu even for items placed inside a submenu, so a
            // single CommandBindings collection holds a binding for every entry's command.
            this.CommandBindings.Add(cmdBinding);//コマンドの追加
        }

        #endregion

    }

    /// <summary>
    /// Q値メニュー用構造体
    /// </summary>
    class QMenuElement
    {
        /// <summary>
        /// ヘッダ文字列
        /// </summary>
        public readonly string Header;

        /// <summary>
        /// Q値インデックス値
        /// </summary>
        public readonly int QIndex;

        /// <summary>
        /// トップメニューに表示するか
        /// </summary>
        public readonly bool TopMenu;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="sHeader">ヘッダ文字列</param>
        /// <param name="nQIndex">Q値インデックス値</param>
        /// <param name="bTopMenu">トップメニューに表示するか</param>
        public QMenuElement(string sHeader, int nQIndex, bool bTopMenu)
        {
            // The fields are readonly and set only here, so the static tables of these elements
            // cannot change and are shared unchanged by every QMenu instance.
            Header = sHeader;
            QIndex = nQIndex;
            TopMenu = bTopMenu;
        }
    }
}
