/*
 * Pairs one StatusPairEntity with its single-unit statuses and exposes the singles read-only.
 */
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ModuleControl.Models
{
    /// <summary>
    /// スピーカー単体（ペアのステータスと、その 2 つの単体ステータス）の情報です。
    /// </summary>
    internal sealed class SpeakerUnitInfo
    {
        /// <summary>ペアのステータスを取得します。</summary>
        public StatusPairEntity StatusPair { get; private set; }

        /// <summary>ペアに属する単体ステータスを取得します。</summary>
        public ReadOnlyCollection<StatusSingleEntity> StatusSingles { get; private set; }

        internal SpeakerUnitInfo(StatusPairEntity statusPair, StatusSingleEntity[] statusSingles)
        {
            this.StatusPair = statusPair;
            // The array is wrapped, not copied, so later changes to the caller's array show
            // through; a null array makes the constructor throw ArgumentNullException.
            this.StatusSingles = new ReadOnlyCollection<StatusSingleEntity>(statusSingles);
        }
    }
}
