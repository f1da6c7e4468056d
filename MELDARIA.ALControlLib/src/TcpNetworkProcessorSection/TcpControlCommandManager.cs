/*
 * Builds a batch of outgoing control commands that share one sequence number, lets a sender step
 * through them one at a time, and gathers the reply parameter bytes into one buffer. AddCommand
 * appends TcpControlCommand objects, each with a header, an optional parameter block, a footer and
 * a package ID from a wrapping counter. PrepareFirst and PrepareNext move a cursor over that list,
 * and the Current* properties expose the selected command until IsCommandsComplete turns true. For
 * replies, PrepareStorageReceivedParameter must run after the commands are added, because it sizes
 * the buffer from their count. StorageReceivedParameter then appends chunks that carry the batch's
 * sequence number, and GetReceivedParameter returns a trimmed copy; Clear resets all of this for
 * reuse.
 */
namespace MELDARIA.ALControlLib.TcpNetworkProcessorSection
{
    /// <summary>
    /// Command 를 조합하여 하나의 송신 Data 블록을 준비하는 Class
    /// </summary>
    public sealed class TcpControlCommandManager
    {
        /// <summary>
        /// Command 추가 결과 Code
        /// </summary>
        internal enum AddResultENUM : int
        {
            /// <summary>
            /// Returned as int by AddCommand, so a caller compares the result against 0 for
            /// success.
            /// </summary>
            Success                     =   0,          // 성공
            SequenceNumberError         =   0x8001,     // 시퀀스 번호 불일치
            ParameterBlockError         =   0x8002,     // 파라미터 블록 오류
            FooterBlockError            =   0x8003,     // 푸터 블록 오류

            FatalError                  =   65535,      // 치명적인 오류
        };

        /// <summary>
        /// Instance에 존재하는 상수들
        /// </summary>
        internal static class Constant
        {
            /// <summary>
            /// Cursor value that marks a walk past the last command; IsCommandsComplete treats any
            /// negative index as complete.
            /// </summary>
            public const int PACKAGE_INDEX_COMPLETE = -1;
            /// <summary>
            /// GetPackageID never hands out this value, and CurrentPackageID returns it when no
            /// command is selected.
            /// </summary>
            public const byte DISABLE_PACKAGE_ID = 0xFF;
        }

        /// <summary>
        /// Command parameter 저장 오류 Code
        /// </summary>
        internal enum StorageReceiveParameterResultENUM : int
        {
            Success = 0,
            SequenceNumberError = 0x8001,
            BufferOverFlowError = 0x8002,

            /// <summary>
            /// Each Catch_* code corresponds to one exception type that Array.Copy in
            /// StorageReceivedParameter can throw, so the caller learns which one occurred.
            /// </summary>
            Catch_ArgumentNullException = 0xF001,
            Catch_RankException = 0xF002,
            Catch_ArrayTypeMismatchException = 0xF003,
            Catch_InvalidCastException = 0xF004,
            Catch_ArgumentOutOfRangeException = 0xF005,
            Catch_ArgumentException = 0xF006,
            Catch_Exception = 0xF007,
            
            FatalError = 65535,
        }

        /// <summary>
        /// Sequence ID
        /// </summary>
        public ushort SequenceID { get; private set; }
        /// <summary>
        /// 명령어 상수 ID 정의
        /// </summary>
        public ushort ControlCommand { get; set; }

        // Multi-Command Package 처리를 위해
        private TcpControlCommand _currentCommand;                                   // Command
        /// <summary>
        /// Is 0 after Clear and PACKAGE_INDEX_COMPLETE once PrepareNext steps past the end.
        /// </summary>
        private int _currentPackageIndex;                                               // 목록에서 Pick up 하기 위한 index

        // 결과 처리를 위해
        private byte _packageIdCounter;                                                 // ID Field 설정을 위한 Counter
        /// <summary>
        /// Every command in this list carries the same SequenceID, because AddCommand rejects a
        /// mismatched sequence number once the list is non-empty.
        /// </summary>
        private System.Collections.Generic.List<TcpControlCommand> _commands;   // 여러개의 Package가 존재여부에 따른 Command 처리를 위한 목록

        // 파라미터 처리
        private int _receiveParameterLength;
        /// <summary>
        /// Capacity is set by PrepareStorageReceivedParameter, and _receiveParameterLength is how
        /// many bytes are filled so far.
        /// </summary>
        private byte[] _receiveParameter;

        /// <summary>
        /// 생성자
        /// </summary>
        public TcpControlCommandManager()
        {
            this._commands = new System.Collections.Generic.List<TcpControlCommand>();
            // The constructor goes through Clear so that a fresh instance and a reused one start
            // from the same state.
            this.Clear();
        }

        /// <summary>
        /// 재활용 법
        /// </summary>
        public void Clear()
        {
            this.SequenceID = 0;
            this._currentCommand = null;
            this._currentPackageIndex = 0;
            this._packageIdCounter = 0;
            this._receiveParameterLength = 0;
            // Until PrepareStorageReceivedParameter runs again, StorageReceivedParameter returns
            // FatalError because the buffer is null.
            this._receiveParameter = null;

            this.ClearCommands();
        }
        /// <summary>
        /// Instance에 추가된 Command 목록을 모두 초기화시킨다.
        /// </summary>
        private void ClearCommands()
        {
            this._commands.Clear();
        }

        /// <summary>
        /// 에러 나면 -1을 리턴함, 성공하면 첫 Index를 0을 리턴함
        /// </summary>
        public int PrepareFirst()
        {
            // With no commands added there is nothing to select, and -1 is returned.
            if (this.MultiPackageCount <= 0)
            {
                return -1;
            }
            this._currentPackageIndex = 0;
            // Selecting the command is what makes CurrentCommandBuffer, CurrentCommandLength and
            // CurrentPackageID return data.
            this._currentCommand = this._commands[this._currentPackageIndex];

            return this._currentPackageIndex;
        }

        /// <summary>
        /// 에러 나면 -1을 리턴하고, 성공 하면 0 ~ Command수(가변적) - 1 중에 하나가 나간다.
        /// Invalid COmmand이면?? 오류 Code가 복잡해 질 수 있기 때문에... 그냥 Command가 Clear되면 에러코드 "-1"을 리턴한다.
        /// </summary>
        public int PrepareNext()
        {
            if (this.MultiPackageCount <= 0)
            {
                return -1;
            }

            // Once complete, further calls keep returning -1 without wrapping; only PrepareFirst
            // restarts the walk.
            if (this._currentPackageIndex == Constant.PACKAGE_INDEX_COMPLETE)
            {
                return this._currentPackageIndex;
            }

            this._currentPackageIndex++;

            // Example with three commands: PrepareFirst gives 0, then PrepareNext gives 1, then 2,
            // and the third call gives -1 and clears the current command.
            if (this._currentPackageIndex >= this._commands.Count)
            {
                this._currentPackageIndex = Constant.PACKAGE_INDEX_COMPLETE;
                this._currentCommand = null;
            }
            else
            {
                this._currentCommand = this._commands[this._currentPackageIndex];
            }

            return this._currentPackageIndex;
        }

        /// <summary>
        /// 0 이면 성공, 에러이면 에러 Code를 리턴한다.
        /// </summary>
        public int AddCommand(
            ushort seq_num,
            ushort command_id,
            int length,
            byte[] buffer
            )
        {
            // A negative length is rejected before any state changes.
            if (length < 0)
            {
                return (int)AddResultENUM.FatalError;
            }

            // The first command of a batch fixes SequenceID and later ones must match; e.g. first
            // added with 7, then adding with 8 returns SequenceNumberError and the list is
            // unchanged.
            if (this.MultiPackageCount > 0)
            {
                if (seq_num != this.SequenceID)
                {
                    return (int)AddResultENUM.SequenceNumberError;
                }
            }
            else
            {
                this.SequenceID = seq_num;
            }

            bool func_result;

            TcpControlCommand command = new TcpControlCommand();
            // The package ID is taken before the blocks are built, so a command that later fails
            // still uses up a counter value.
            command.PackageID = this.GetPackageID();
            // The second argument is passed as a fixed 1 for every command.
            command.CreateHeaderBlock(seq_num, 1, command_id, command.PackageID);

            // With length 0 no parameter block is set and buffer is not passed on, so it may be
            // null.
            if (length > 0)
            {
                func_result = command.SetParameterBlock(length, buffer);
                if (func_result == false)
                {
                    return (int)AddResultENUM.ParameterBlockError;
                }
            }

            // The footer is set last, after any parameter block; if it fails, the command is
            // dropped.
            func_result = command.SetFooterField();
            if (func_result == false)
            {
                return (int)AddResultENUM.FooterBlockError;
            }


            // A command reaches the list only when all of its blocks were built.
            this._commands.Add(command);

            return (int)AddResultENUM.Success;
        }


        /// <summary>
        /// 에러가 난 경우만 false이다.
        /// </summary>
        public bool PrepareStorageReceivedParameter()
        {
            if (this.MultiPackageCount <= 0)
            {
                return false;
            }

            // The buffer holds 1006 bytes per command; e.g. 3 commands give 3018 bytes.
            int capacity = this.MultiPackageCount * 1006;
            this._receiveParameter = null;
            // Replacing the buffer and zeroing the fill level throws away anything received
            // before.
            this._receiveParameter = new byte[capacity];
            this._receiveParameterLength = 0;

            return true;
        }

        /// <summary>
        /// 수신된 parameter 저장
        /// </summary>
        public int StorageReceivedParameter(
            ushort seq_num,
            byte[] param,
            int front_offset,
            int length
            )
        {
            if (param == null)
            {
                return (int)StorageReceiveParameterResultENUM.FatalError;
            }
            if (front_offset < 0)
            {
                return (int)StorageReceiveParameterResultENUM.FatalError;
            }
            if (length < 0)
            {
                return (int)StorageReceiveParameterResultENUM.FatalError;
            }
            if (this._receiveParameterLength < 0)
            {
                return (int)StorageReceiveParameterResultENUM.FatalError;
            }
            if (this._receiveParameter == null)
            {
                return (int)StorageReceiveParameterResultENUM.FatalError;
            }

            // Every chunk must carry the sequence number of the first added command.
            if (this.SequenceID != seq_num)
            {
                return (int)StorageReceiveParameterResultENUM.SequenceNumberError;
            }

            // The space check runs before copying; e.g. capacity 1006 with 1000 bytes filled and
            // length 10 returns BufferOverFlowError and copies nothing.
            if (this._receiveParameter.Length < this._receiveParameterLength + length)
            {
                return (int)StorageReceiveParameterResultENUM.BufferOverFlowError;
            }

            try
            {
                // If front_offset plus length runs past the end of param, Array.Copy throws and
                // the matching catch below turns that into a result code.
                System.Array.Copy(param, front_offset, this._receiveParameter, this._receiveParameterLength, length);
            }
            catch (System.ArgumentNullException)
            {
                return (int)StorageReceiveParameterResultENUM.Catch_ArgumentNullException;
            }
            catch (System.RankException)
            {
                return (int)StorageReceiveParameterResultENUM.Catch_RankException;
            }
            catch (System.ArrayTypeMismatchException)
            {
                return (int)StorageReceiveParameterResultENUM.Catch_ArrayTypeMismatchException;
            }
            catch (System.InvalidCastException)
            {
                return (int)StorageReceiveParameterResultENUM.Catch_InvalidCastException;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                return (int)StorageReceiveParameterResultENUM.Catch_ArgumentOutOfRangeException;
            }
            catch (System.ArgumentException)
            {
                return (int)StorageReceiveParameterResultENUM.Catch_ArgumentException;
            }
            catch (System.Exception)
            {
                return (int)StorageReceiveParameterResultENUM.Catch_Exception;
            }

            // The fill level advances only after a successful copy, so a rejected chunk leaves the
            // stored data as it was.
            this._receiveParameterLength += length;

            return (int)StorageReceiveParameterResultENUM.Success;
        }

        /// <summary>
        /// 함수가 실패하면 null을 리턴한다.
        /// </summary>
        public byte[] GetReceivedParameter()
        {
            // Returns null when nothing has been stored, which also covers a buffer that was never
            // prepared.
            if (this._receiveParameterLength <= 0)
            {
                return null;
            }
            if (this._receiveParameter == null)
            {
                return null;
            }

            // Copies only the filled part into a new array, so the caller gets exactly the
            // received bytes and later appends do not change it.
            byte[] result = new byte[this._receiveParameterLength];
            try
            {
                System.Array.Copy(this._receiveParameter, 0, result, 0, this._receiveParameterLength);
            }
            catch (System.ArgumentNullException)
            {
                result = null;
                return null;
            }
            catch (System.RankException)
            {
                result = null;
                return null;
            }
            catch (System.ArrayTypeMismatchException)
            {
                result = null;
                return null;
            }
            catch (System.InvalidCastException)
            {
                result = null;
                return null;
            }
            catch (System.ArgumentOutOfRangeException)
            {
                result = null;
                return null;
            }
            catch (System.ArgumentException)
            {
                result = null;
                return null;
            }
            catch (System.Exception)
            {
                result = null;
                return null;
            }

            return result;
        }

        /// <summary>
        /// 0 ~ 254 (255는 Disable ID)
        /// </summary>
        private byte GetPackageID()
        {
            byte result;

            // Post-increment returns the current value; e.g. with the counter at 254, 254 is
            // returned, the counter reaches 255 and is reset to 0, so IDs cycle 0 to 254.
            result = this._packageIdCounter++;


            if (this._packageIdCounter == Constant.DISABLE_PACKAGE_ID)
            {
                this._packageIdCounter = 0;
            }

            return result;
        }


        /// <summary>
        /// 여러 Package를 사용하는지 여부를 리턴한다.
        /// </summary>
        public bool IsMultiPackage
        {
            get
            {
                // A single command does not count as multi-package; zero or one gives false.
                if (this._commands.Count <= 1)
                {
                    return false;
                }
                return true;
            }
        }
        /// <summary>
        /// 여러 Package를 사용하기 때문에, Command가 몇 개인지 리턴한다.
        /// </summary>
        public int MultiPackageCount
        {
            get
            {
                return this._commands.Count;
            }
        }

        /// <summary>
        /// 현재 Command의 전체 Byte수 리턴한다.
        /// </summary>
        public int CurrentCommandLength
        {
            get
            {
                // Returns 0 before PrepareFirst has been called and after the walk has completed.
                if (this._currentCommand == null)
                {
                    return 0;
                }
                return this._currentCommand.Length;
            }
        }
        /// <summary>
        /// Command의 전체 Byte로 구성된 Buffer를 리턴한다.
        /// </summary>
        public byte[] CurrentCommandBuffer
        {
            get
            {
                if (this._currentCommand == null)
                {
                    return null;
                }
                return this._currentCommand.Buffer;
            }
        }
        /// <summary>
        /// 현재 Command의 Package ID field 값을 확인한다.
        /// </summary>
        public byte CurrentPackageID
        {
            get
            {
                if (this._currentCommand == null)
                {
                    return TcpControlCommandManager.Constant.DISABLE_PACKAGE_ID;
                }
                return this._currentCommand.PackageID;
            }
        }

        /// <summary>
        /// True only while the cursor is negative; after Clear the index is 0, so this is false
        /// even when no commands exist.
        /// </summary>
        public bool IsCommandsComplete
        {
            get
            {
                if (this._currentPackageIndex >= 0)
                {
                    return false;
                }
                return true;
            }
        }
    }
}
