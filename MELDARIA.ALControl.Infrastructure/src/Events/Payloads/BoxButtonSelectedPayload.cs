/*
 * Holds the chosen model, the button type and a read-only snapshot of the models to list, all set
 * once in the constructor; MixOutFaderViewModel reads BoundObjects from it to fill its fader
 * array.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Common;

namespace MELDARIA.ALControl.Infrastructure.Events.Payloads
{
    /// <summary>
    /// ボックスボタンで選ばれたモデルを、コンテントのビューへ送るペイロードです。
    /// </summary>
    /// <typeparam name="T">モデルの型</typeparam>
    public sealed class BoxButtonSelectedPayload<T>
    {
        /// <summary>
        /// 選択されたモデルを取得します。
        /// </summary>
        public T SelectedObject { get; private set; }

        /// <summary>
        /// 選択されたボックスボタンの種類を取得します。
        /// </summary>
        public BoxButtonType Type { get; private set; }

        /// <summary>
        /// ビューに並べるモデルの一覧を取得します。
        /// </summary>
        public ReadOnlyCollection<T> BoundObjects { get; private set; }

        public BoxButtonSelectedPayload(T selectedObject, BoxButtonType type, IEnumerable<T> boundObjects)
        {
            this.SelectedObject = selectedObject;
            this.Type = type;
            // ToArray snapshots the sequence, so later changes to the caller's collection don't
            // show here; a null boundObjects throws ArgumentNullException from ToArray.
            this.BoundObjects = new ReadOnlyCollection<T>(boundObjects.ToArray());
        }
    }
}
