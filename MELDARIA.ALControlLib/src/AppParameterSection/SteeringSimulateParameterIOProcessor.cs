/*
 * Reads a steering simulation text file and stores its frequency, angle, magnitude and phase
 * tables into the application's steering parameters. Import walks the file strictly line by line:
 * a fixed header string, a version value that must be 1, a distance line, an octave band line, a
 * frequency line, an angle line, and then one data row per frequency. Lines between these are
 * skipped by count, so the layout must match exactly. A wrong header or version returns before
 * anything is written. Otherwise the frequency, angle and arithmetic tables are assigned together
 * at the end.
 */
namespace MELDARIA.ALControlLib.AppParameterSection
{
    using System.IO;
    using MELDARIA.ALControlLib.Common;
    using MELDARIA.ALControlLib.MainControlProcessorSection;

    /// <summary>
    /// 指向性制御シミュレーションパラメータのテキストデータ読込クラス
    /// </summary>
    public sealed class SteeringSimulateParameterIOProcessor
    {
        /// <summary>
        /// ファイル名を指定すると、パラメータを読み込んでくれます。
        /// </summary>
        /// <param name="filename">ファイル名</param>
        public void Import(string filename)
        {
            using (var fileReader = new StreamReader(filename))
            {
                var params_frequency = new SteeringSimulationFrequencyTAG();
                var params_range = new SteeringSimulationAngleTAG();

                var params_arithmetic = new SteeringSimulationArithmeticTAG();
                // The parameter set comes from the application singleton. MiscParam values are
                // written into it as soon as they are parsed, while the three tables are assigned
                // only at the end.
                var parameters = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter.Get();

                // The first line must equal the quoted version string exactly, quotes included.
                // Any other first line ends the import with nothing changed.
                if (fileReader.ReadLine() != "\"TextData_Ver.3.1\"")
                {
                    return;
                }

                for (var i = 0; i < 3; i++)
                {
                    fileReader.ReadLine();
                }

                var line = fileReader.ReadLine();
                // The fifth line holds an integer that must be 1. A non-numeric value throws from
                // Convert.ToInt32 instead of returning.
                if (System.Convert.ToInt32(line) != 1)
                {
                    return;
                }

                for (var i = 0; i < 2; i++)
                {
                    fileReader.ReadLine();
                }

                // distance_measureの取り込み
                line = fileReader.ReadLine();
                var vals = line.Split(',');

                foreach (var v in vals)
                {
                    // Every comma-separated value on this line overwrites distance_measure, so
                    // only the last value is kept, after its kilometre-to-metre scaling.
                    parameters.MiscParam.distance_measure = double.Parse(v);

                    // [km] => [m] に変換
                    parameters.MiscParam.distance_measure *= 1000;
                }

                for (var i = 0; i < 1; i++)
                {
                    fileReader.ReadLine();
                }

                // csvのoctave_bandを取り出す
                line = fileReader.ReadLine();
                vals = line.Split(',');
                // The octave band is the second field of its line; the first field is ignored.
                parameters.MiscParam.octave_band = System.Convert.ToInt32(vals[1]);

                // set frequency
                line = fileReader.ReadLine();
                // The frequency line is start, end and count. Count sizes the frequency array and
                // the number of data rows that are used.
                vals = line.Split(',');

                params_frequency.start = int.Parse(vals[0]);
                params_frequency.end = int.Parse(vals[1]);
                params_frequency.count = int.Parse(vals[2]);
                params_arithmetic.freq_count = params_frequency.count;
                params_arithmetic.freqs = new double[params_frequency.count];

                // set range
                line = fileReader.ReadLine();
                vals = line.Split(',');

                // The angle line is start, end and step in whole degrees.
                params_range.start = int.Parse(vals[0]);
                params_range.end = int.Parse(vals[1]);
                params_range.step = int.Parse(vals[2]);

                for (var i = 0; i < 7; i++)
                {
                    fileReader.ReadLine();
                }

                // CSVファイルパース
                var angle_len = (params_range.end - params_range.start) / params_range.step;
                // angle_len counts the steps between start and end. For example, 0 to 180 in steps
                // of 5 gives 36 steps and so 37 angle points. Each row has three leading columns
                // plus a magnitude/phase pair per angle point: 3 + 2×37 = 77 columns.
                var params_data = new double[params_frequency.count, (2 * (angle_len + 1)) + 3];
                var counter = 0;

                // Every remaining line becomes one row, in file order, and row i is read as the
                // i-th frequency.
                while ((line = fileReader.ReadLine()) != null)
                {
                    vals = line.Split(',');

                    for (var j = 0; j < vals.Length; j++)
                    {
                        // A field of exactly eight spaces counts as 0. Any other field must parse
                        // as a double.
                        if (vals[j] == "        ")
                        {
                            params_data[counter, j] = 0;
                        }
                        else
                        {
                            params_data[counter, j] = double.Parse(vals[j]);
                        }
                    }

                    counter++;
                }

                // freq
                for (var i = 0; i < params_frequency.count; i++)
                {
                    // The first column of each row is its frequency.
                    params_arithmetic.freqs[i] = params_data[i, 0];
                }

                // angle + 1
                params_arithmetic.angle_count = (2 * angle_len) + 1;
                // angle_count = 2×angle_len + 1 leaves room for a mirrored half, for example 73
                // columns for 36 steps. Only the first angle_len + 1 columns are filled from the
                // file.
                params_arithmetic.mags = new double[params_arithmetic.freq_count, params_arithmetic.angle_count];
                params_arithmetic.phases = new double[params_arithmetic.freq_count, params_arithmetic.angle_count];

                for (var i = 0; i < params_arithmetic.freq_count; i++)
                {
                    for (var j = 0; j < (angle_len + 1); j++)
                    {
                        // For angle point j, the magnitude sits in column 2j+3 and the phase in
                        // column 2j+4, so j = 0 reads columns 3 and 4.
                        params_arithmetic.mags[i, j] = params_data[i, (2 * j) + 3];
                        params_arithmetic.phases[i, j] = params_data[i, (2 * j) + 4];
                    }
                }

                // if end is 180deg, create left ch
                if (params_range.end == 180)
                {
                    // When the range ends at 180 degrees, the measured half is mirrored into the
                    // upper columns to build the other side.
                    for (var i = 0; i < params_arithmetic.freq_count; i++)
                    {
                        for (var j = 0; j < angle_len - 1; j++)
                        {
                            // Target column angle_len+1+j takes source column angle_len-1-j. With
                            // angle_len 36, column 37 copies column 35 and column 71 copies column
                            // 1, so the 180-degree point at column 36 is not repeated.
                            params_arithmetic.mags[i, j + angle_len + 1] = params_arithmetic.mags[i, angle_len - 1 - j];
                            params_arithmetic.phases[i, j + angle_len + 1] = params_arithmetic.phases[i, angle_len - 1 - j];
                        }
                    }
                }

                // The three tables are replaced together only after all rows are parsed, so an
                // exception during data parsing leaves them as they were.
                parameters.FreqParam = params_frequency;
                parameters.ArithmetricParam = params_arithmetic;
                parameters.AngleParam = params_range;
            }
        }
    }
}
