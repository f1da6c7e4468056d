/*
 * Saves and loads sound pressure level maps as binary files, one per stack, preset and frequency.
 * Export walks every stack of the project, asks the simulation manager for that stack's processor
 * and writes each stored map of presets 1 to 32. Import clears the manager and reads every
 * matching file in a folder back into the same per-preset, per-frequency collections. Both
 * directions use one layout: identify code, type code, stack ID, preset number, frequency, two
 * UInt64 dimensions, and then the pixels as UInt16 values.
 */
namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    using System;
    using System.IO;
    using MELDARIA.ALControlLib.Common;
    using MELDARIA.ALControlLib.MainControlProcessorSection;
    using MELDARIA.ALControlLib.ProjectParameterSection;

    /// <summary>
    /// シミュレーション結果の入出力処理
    /// </summary>
    public sealed class SteeringSimulationIOProcessor
    {
        /// <summary>
        /// 識別コード
        /// </summary>
        private const uint IDENTIFY_CODE = 1095514199;

        /// <summary>
        /// 音圧分布図
        /// </summary>
        private const uint ALA_APP_SPLMAP_TYPE = 0x004E4B60u;

        /// <summary>
        /// 音圧分布図のファイル拡張子
        /// </summary>
        private const string SPLMAP_FILE_EXT = "d8spl";

        /// <summary>
        /// 指向性制御シミュレーション
        /// </summary>
        private readonly SteeringSimulationManager _simulationManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="SteeringSimulationIOProcessor"/> class.
        /// コンストラクタ
        /// </summary>
        /// <param name="manager">指向性制御シミュレーションのマネージャ</param>
        public SteeringSimulationIOProcessor(SteeringSimulationManager manager)
        {
            if (manager == null)
            {
                // A null manager is refused here, so Import and Export use the field without
                // further checks.
                throw new ArgumentNullException("manager");
            }

            this._simulationManager = manager;
        }

        /// <summary>
        /// シミュレーション結果をインポートする
        /// </summary>
        /// <param name="dir">ディレクトリ</param>
        public void Import(string dir)
        {
            // Import and Export both lock this instance, so they do not run at the same time on
            // one processor.
            lock (this)
            {
                // シミュレーションマネージャのクリア
                this._simulationManager.Clear();
                // The manager is cleared before the folder check, so a missing folder still leaves
                // no results loaded.
                if (Directory.Exists(dir) == false)
                {
                    return;
                }

                // 一時的に、indexの昇順で音圧分布図を登録する。
                var files = Directory.GetFiles(dir, "*." + SPLMAP_FILE_EXT, System.IO.SearchOption.TopDirectoryOnly);
                // Only files directly in the folder with the d8spl extension are read. Each file
                // adds or replaces a single map.
                foreach (var file in files)
                {
                    this.ReadSplMap(file);
                }
            }
        }

        /// <summary>
        /// シミュレーション結果をファイル出力する
        /// </summary>
        /// <param name="dir">ディレクトリ</param>
        public void Export(string dir)
        {
            lock (this)
            {
                // 全てのスタックを処理する
                var stackList = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.StackManager.ListStackInformation;
                foreach (var stack in stackList)
                {
                    // Stacks without a simulation processor are skipped.
                    var processor = this._simulationManager.FindByStack(stack._id);
                    if (processor != null)
                    {
                        // プリセットNo.1-32に格納された、連想配列をforeach分で全て取り出して、それぞれに対して処理
                        for (ushort presetNo = 1; presetNo <= 32; presetNo++)
                        {
                            // Each preset returns a collection keyed by frequency, and each entry
                            // becomes one file.
                            var savedSimulationMaps = processor.GetSavedSimulationResult(presetNo);

                            foreach (var savedSimulationMap in savedSimulationMaps)
                            {
                                this.WriteSplMap(dir, processor.StackID, presetNo, savedSimulationMap.Key, savedSimulationMap.Value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 音圧分布図ファイルを読み込む
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        private void ReadSplMap(string fileName)
        {
            using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            using (var reader = new BinaryReader(stream))
            {
                uint code, type;
                ushort stackId;
                ushort presetNo;
                uint freq;
                UInt64 w, h;

                code = reader.ReadUInt32();
                // A file whose identify code or type code differs is skipped silently and nothing
                // is stored.
                if (code != IDENTIFY_CODE)
                {
                    return;
                }

                type = reader.ReadUInt32();
                if (type != ALA_APP_SPLMAP_TYPE)
                {
                    return;
                }

                // After the two codes come the stack ID and preset as UInt16 and the frequency as
                // UInt32, in the little-endian order BinaryReader uses.
                stackId = reader.ReadUInt16();
                presetNo = reader.ReadUInt16();
                freq = reader.ReadUInt32();

                var parameter = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
                var stack = parameter.StackManager.ListFind(stackId);
                var param = stack.SteeringSimulationManager.WorkParameter;

                w = reader.ReadUInt64();
                h = reader.ReadUInt64();

                // ファイルに残っているピクセル数を超えるサイズは受け付けない
                var remaining = (UInt64)(stream.Length - stream.Position) / sizeof(ushort);
                // Remaining bytes are counted as pixels, and w·h must fit in them. The product is
                // checked as h > remaining / w so it cannot overflow. For example, 200 bytes left
                // gives 100 pixels, so w 10 with h 11 is refused because 11 > 10.
                if (w > remaining || h > remaining || (w != 0 && h > remaining / w))
                {
                    return;
                }

                // ピクセルデータ
                var pixels = new ushort[w, h];
                // The first dimension is the outer loop, matching the order in which WriteSplMap's
                // foreach emits a two-dimensional array.
                for (UInt64 r = 0; r < w; r++)
                {
                    for (UInt64 c = 0; c < h; c++)
                    {
                        pixels[r, c] = reader.ReadUInt16();
                    }
                }

                // シミュレーションマネージャから、スタックIDの結果格納用コレクションを取得
                var processor = this._simulationManager.GetSteeringSimulationProcessor(stackId);
                var saveds = processor.GetSavedSimulationResult(presetNo);
                // A map already stored for this frequency under this preset is replaced.
                saveds[freq] = pixels;
            }
        }

        /// <summary>
        /// 音圧分布図をエクスポート先フォルダに書き込む。
        /// </summary>
        /// <param name="basePath">基準パス</param>
        /// <param name="stackId">スタックID</param>
        /// <param name="presetNo">プリセットNo.</param>
        /// <param name="freq">シミュレーションの周波数</param>
        /// <param name="map">音圧分布図</param>
        private void WriteSplMap(string basePath, ushort stackId, ushort presetNo, uint freq, ushort[,] map)
        {
            // Names are the zero-padded stack, preset and frequency, for example stack 3, preset
            // 7, frequency 1000 gives 03_07_01000. ChangeExtension then appends the d8spl
            // extension.
            var f = string.Format("{0:D2}_{1:D2}_{2:D5}", stackId, presetNo, freq);
            var name = Path.ChangeExtension(f, SPLMAP_FILE_EXT);
            var file = Path.Combine(basePath, name);
            var parameter = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;
            var stack = parameter.StackManager.ListFind(stackId);
            var param = stack.SteeringSimulationManager.WorkParameter;

            // File.Create overwrites an existing file of the same name.
            using (var stream = File.Create(file))
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write(IDENTIFY_CODE);
                writer.Write(ALA_APP_SPLMAP_TYPE);

                writer.Write(stackId);
                writer.Write(presetNo);
                writer.Write(freq);

                // The first dimension is written as width and the second as height, which is how
                // ReadSplMap sizes its array.
                writer.Write((UInt64)(map.GetLongLength(0)));
                writer.Write((UInt64)(map.GetLongLength(1)));
                // foreach over a two-dimensional array runs with the last index fastest, so pixels
                // are written row by row.
                foreach (var pixel in map)
                {
                    writer.Write(pixel);
                }
            }
        }
    }
}
