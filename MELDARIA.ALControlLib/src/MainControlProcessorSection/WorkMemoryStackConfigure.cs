/*
 * Acts as a clipboard for a stack. Copy takes a snapshot of a stack's current parameters and
 * copies each of its speakers' SpkInformation, looked up in the project's SpkManager. Paste writes
 * that snapshot onto a target stack. CanPaste controls Paste: the target must have the same
 * speaker count as the snapshot, and a full paste also needs an earlier Copy made with allFlg
 * true. Speakers are matched by position, so the nth stored speaker goes to the target's nth
 * speaker.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.MainControlProcessorSection
{
    public sealed class WorkMemoryStackConfigure
    {
        /// <summary>
        /// Set by a full Copy and never reset here, so it stays true across later
        /// beam-steering-only copies for the life of this object.
        /// </summary>
        private bool ParameterPasteFlg;
        private readonly StackInformation _stackInfo = new StackInformation();
        private readonly List<SpkInformation> _spkInfo = new List<SpkInformation>();

        /// <summary>
        /// ワークメモリ情報にStack情報のコピーを保存する
        /// </summary>
        /// <param name="stack">保存先のStack情報</param>
        /// <param name="allFlg">処理対象(全て:true、ビームステアリングパラメータのみ:false)</param>
        public void Copy(StackInformation stack, bool allFlg)
        {
            if (stack == null)
                throw new ArgumentNullException();

            if (allFlg)
                ParameterPasteFlg = true;

            // A false result from the stack copy becomes an ApplicationException; _spkInfo has not
            // been touched yet at this point.
            if (!_stackInfo.CopyCurrentParameter(stack))
                throw new ApplicationException();

            SpkManager spkManager = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager;
            // The speaker snapshot is rebuilt from scratch; if a speaker copy throws partway
            // through, _spkInfo holds only the speakers copied so far.
            _spkInfo.Clear();
            for (int cnt = 0; cnt < stack._speakerCnt; ++cnt)
            {
                SpkInformation spkInfo = new SpkInformation();
                // Only the first _speakerCnt entries of _speaker are used, each as the key for
                // SpkManager.ListFind.
                SpkInformation information = spkManager.ListFind(stack._speaker[cnt]);
                if (!spkInfo.CopyCurrentParameter(information, true))
                    throw new ApplicationException();
                _spkInfo.Add(spkInfo);
            }
        }

        /// <summary>
        /// ワークメモリ情報からStack情報への貼り付けの可否判定を行う
        /// </summary>
        /// <param name="stack">貼り付け先のStack情報</param>
        /// <param name="allFlg">処理対象(全て:true、ビームステアリングパラメータのみ:false)</param>
        /// <returns>true:貼り付け可能</returns>
        public bool CanPaste(StackInformation stack, bool allFlg)
        {
            if (stack == null)
                return false;
            if (allFlg && !ParameterPasteFlg)
                return false;

            // For example, a snapshot of 4 speakers can be pasted only onto a stack whose
            // _speakerCnt is 4.
            return stack._speakerCnt == _spkInfo.Count;
        }

        /// <summary>
        /// ワークメモリ情報からStack情報への貼り付けを行う
        /// </summary>
        /// <param name="stack">貼り付け先のStack情報</param>
        /// <param name="allFlg">処理対象(全て:true、ビームステアリングパラメータのみ:false)</param>
        public void Paste(StackInformation stack, bool allFlg)
        {
            if (!CanPaste(stack, allFlg))
                throw new InvalidOperationException();

            // allFlg chooses between all current parameters and only the beam-steering subset, and
            // the same choice applies to each speaker in the loop below.
            if (allFlg)
                stack.CopyCurrentParameter(_stackInfo);
            else
                stack.CopyCurrentBeamSteeringParameter(_stackInfo);
            SpkManager spkManager = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager;

            for (int cnt = 0; cnt < stack._speakerCnt; ++cnt)
            {
                // Indexing _spkInfo with the target's count is in range because CanPaste has
                // already checked that the two counts are equal.
                SpkInformation spkSrcInfo = _spkInfo[cnt];
                SpkInformation spkDestInfo = spkManager.ListFind(stack._speaker[cnt]);
                if (allFlg)
                {
                    if (!spkDestInfo.CopyCurrentParameter(spkSrcInfo, true))
                        throw new ApplicationException();
                }
                else
                {
                    if (!spkDestInfo.CopyCurrentBeamSteeringParameter(spkSrcInfo, true))
                        throw new ApplicationException();
                }
            }
        }
    }
}
