/*
 * Fixed layout sizes, SPL range limits and a 241-entry colour table for the simulation schematic
 * view. All values are constants or built once when the class is first used.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using MELDARIA.WpfLib.Media;

namespace MELDARIA.ALControl.ModuleContent.Common
{
#region Declarations

    /// <summary>
    /// Define the constant values used in <see cref="SimulationSchematicView"/>.
    /// </summary>
    internal static class SimulationConstant
    {
        public const double DRAW_Y_OFFSET = 5.0;
        public const double DRAW_WIDTH = 800.0;
        public const double DRAW_HEIGHT = 305.0;

        public const double SPL_HEIGHT = 345.0;

        public const int MIN_SPL_RANGE_MAX = 50;
        public const int MAX_SPL_RANGE_MAX = 150;

        public const int MIN_SPL_RANGE_VOLUME = 30;
        public const int MAX_SPL_RANGE_VOLUME = 100;

        /// <summary>
        /// SPLレベルからカラーを決定するマップ。
        /// </summary>
        public static ReadOnlyCollection<Color> ColorMap
        {
            get
            {
                return _colorMap;
            }
        }
        /// <summary>
        /// The table is built once by converting HsvColor.FromHsv(h, 255, 255) to RGB for every hue
        /// h from 0 to 240 inclusive, so index 0 is hue 0 and index 240 is hue 240. The
        /// ReadOnlyCollection wrapper stops callers from replacing entries.
        /// </summary>
        private static readonly ReadOnlyCollection<Color> _colorMap =
            new ReadOnlyCollection<Color>(
                Enumerable.Range(0, 241).Select(h =>
                        HsvColor.FromHsv(h, 255, 255).ToRgb()
                ).ToArray()
            );
    }

#endregion
}
