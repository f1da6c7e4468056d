/*
 * Runs a steering simulation for one stack on a background thread and keeps its filter results and
 * SPL maps. BeginSimulation marks the processor busy and starts ProcSimulation. That calls
 * Calculate, which resets state in Prepare, builds unit positions and filters, then runs CreateMap
 * per frequency. Each map runs a SteeringMapProcessor into the shared complex maps, composites
 * into the SPL map and reports that frequency. Completion is handed to a thread-pool delegate that
 * clears the worker, raises the completion callback and calls Terminate to drop the busy flag.
 * _procLock guards the worker and the busy state. Filter results reach project parameters through
 * ApplySimulation or SetFilter, and maps are saved and loaded per preset number.
 */
using System;
using System.Linq;
using System.Threading;
using System.Collections.Generic;

using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.AppParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
	/// <summary>
	/// コールバック先を一意にして書くとテストしやすいしそもそも設計が良いと思うので
	/// このクラスでは実行系だけを行う様にする
	/// 外部からは可能な限りこのクラスを介して全ての操作を行う
	/// 全てのデータは引数として受け渡ししない様にする[セクション毎に構造体を統一する]
	/// </summary>
	public sealed class SteeringSimulationProcessor
    {
        public bool IsSimulationCompleted
        {
            // True only after a worker run or SetResult/LoadSimulationResult succeeds. Release,
            // ClearSimulationResult and the public CalculateFilter reset it.
            get { return _isSimulationCompleted; }
            private set 
            {
                // Every assignment raises CanSimulate and CanApply change notifications.
                // Exceptions from raising them are swallowed.
                _isSimulationCompleted = value;
                try
                {
                    NotifyEntity.RaisePropertyChanged(() => NotifyEntity.CanSimulate);
                    NotifyEntity.RaisePropertyChanged(() => NotifyEntity.CanApply);
                }
                catch
                {
                    // maybe undefined BeginInvoke error.
                }
            }
        }
        private bool _isSimulationCompleted = false;

        public bool IsFilterApplied
		{
			get { return _isFilterApplied; }
			private set 
            { 
                // Raises only CanApply. Set by ApplySimulation and by successful SetResult or
                // LoadSimulationResult, and cleared when a new run or filter calculation starts.
                _isFilterApplied = value;
                try
                {
                    NotifyEntity.RaisePropertyChanged(() => NotifyEntity.CanApply);
                }
                catch
                {
                    // maybe undefined BeginInvoke error.
                }
            }
		}
		private bool _isFilterApplied = false;

		public bool IsBusy
		{
			get;
			private set;
		}

		/// <summary>
		/// Enabled by BeginSimulation and disabled by Terminate. Both callbacks check it, so a
		/// terminated run reports nothing.
		/// </summary>
		private bool IsCallbackEnable
		{
			get;
			set;
		}

		public ushort StackID
		{
			get;
			private set;
		}

		private SteeringEntity NotifyEntity
		{
			get
			{
                // Resolved from the global processor on every access, so it always follows the
                // stack with this StackID.
                return MainControlProcessor.GetInstance().Interface.GetStack(this.StackID).Steering;
			}
		}

		private SteeringSimulateParameter SteeringSimulationConfigure
		{
			get
			{
                return MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;
			}
		}

		private SimulationInterfaceParameter Param
		{
			get;
			set;
		}

		/// <summary>
		/// Set by BeginSimulation and passed back unchanged in the completion callback.
		/// </summary>
		public uint CurrentRequestID
		{
			get;
			private set;
		}

		/// <summary>
		/// Prepare fills its pixel-per-millimetre scale, which each CreateMap hands to the map
		/// processor.
		/// </summary>
		private SteeringSimulationCoefTAG _simulationCoef;

		/// <summary>
		/// Sized by Prepare to the stack's speaker count. Each frequency overwrites it before
		/// compositing.
		/// </summary>
		private readonly ComplexMapManager _complexMaps = new ComplexMapManager();

		private readonly SplMapInformation _splMap = new SplMapInformation();

		//-----------------
		// filter
		//-----------------
		private readonly SteeringParameterProcessor _steeringParameter = new SteeringParameterProcessor();

		/// <summary>
		/// The running worker thread. It is non-null while a run is pending and is compared with
		/// the finishing thread to ignore a replaced run.
		/// </summary>
		private Thread _process;

		private readonly Object _procLock = new Object();

		private SplMapCompleteCallback ProcMapCallback;

		private SimulationCompleteCallback ProcSimulateCompleteCallback;

		//-------------------------------------------------------------------------
		// construct/destruct
		//-------------------------------------------------------------------------
		/// <summary>
		/// argument : stack_id .... set this stack id.
		/// </summary>
		public SteeringSimulationProcessor(ushort stack_id)
		{
			// The processor starts idle, with no parameters and callbacks disabled.
			CurrentRequestID = 0;
			StackID = stack_id;
			Param = null;
			IsBusy = false;
			IsCallbackEnable = false;
        }

		//-------------------------------------------------------------------------
		// for callback
		//-------------------------------------------------------------------------
		public void SetSplMapCompleteCallback(SplMapCompleteCallback callback)
		{
			ProcMapCallback = callback;
		}

		public void SetSimulationCompleteCallback(SimulationCompleteCallback callback)
		{
			ProcSimulateCompleteCallback = callback;
		}

		private void OnThreadProcSplMapCompleteCallback(uint freq, ushort[,] spl)
		{
			// Invoked on the worker thread from CreateMap, once per finished frequency.
			if (IsCallbackEnable)
			{
				var callback = this.ProcMapCallback;
				if (callback != null)
				{
					callback(this.StackID, freq, spl);
				}
			}
		}

		private void OnThreadProcSimulataionCompoleteCallback(bool result)
		{
			// Clearing _process first means the following Terminate finds no thread to abort or
			// join.
			lock (_procLock)
			{
				_process = null;
			}

			if (IsCallbackEnable)
			{
				var callback = this.ProcSimulateCompleteCallback;
				if (callback != null)
				{
					// IsBusy is still true here, so a BeginSimulation issued from this callback
					// returns false until Terminate runs.
					callback(this.CurrentRequestID, result, this.StackID);
				}
			}

			Terminate();
		}

        //-------------------------------------------------------------------------
        // public method
        //-------------------------------------------------------------------------
        public bool BeginSimulation(uint req_id, SimulationInterfaceParameter param)
        {
            // Returns false without side effects while busy. Otherwise it records the request,
            // clears IsFilterApplied and starts a background thread that does not keep the process
            // alive.
            lock (_procLock)
            {
                if (IsBusy) return false;

                IsBusy = true;
                IsCallbackEnable = true;
                CurrentRequestID = req_id;
                IsFilterApplied = false;
                Param = param;

                _process = new Thread(ProcSimulation);
                _process.IsBackground = true;
                _process.Start();
            }
            return true;
        }

        /// <summary>
        /// シミュレーションを破棄し、監視用のスレッドも停止させます
        /// プロセス終了時や稼働状態をリセットする時に使用して下さい
        /// シミュレーション完了後に取得したデータを保存しておかないと取得出来なくなります
        /// </summary>
        public void Terminate()
        {
            // Disables callbacks before aborting, so an aborted run cannot report. Holding the
            // lock during Join works because the worker only queues its completion and does not
            // take the lock itself.
            lock (_procLock)
            {
                IsCallbackEnable = false;
                if (_process != null && _process.IsAlive)
                {
                    _process.Abort();
                    _process.Join();
                }
                _process = null;
                IsBusy = false;
            }
        }
        // ------------------------
        // application method
        // ------------------------
        /// <summary>
        /// シミュレーションの結果キャンセルを行います
        /// シミュレーションが完了している場合は取得した結果を全て破棄します
        /// </summary>
        public void CancelSimulation()
        {
            // Terminate re-enters _procLock, which the same thread may hold again. The maps are
            // then cleared and the view is told to refresh StackSplMap.
            lock (_procLock)
            {
                Terminate();

                _splMap.ClearSplMap();
                //animation off
                try
                {
                    NotifyEntity.RaisePropertyChanged(() => NotifyEntity.StackSplMap);
                }
                catch
                {
                    // maybe undefined BeginInvoke error.
                }
            }
        }

        /// <summary>ProjectParameterProcessor parameterにシミュレーション結果を反映させます。 </summary>
        public void ApplySimulation()
        {
            // Writes results into the project's speakers of this stack. Speaker i takes delay and
            // filter entries i*8 through i*8+7, for example entries 16–23 for speaker 2, with 120
            // FIR taps per unit. No lock is taken here.
            ProjectParameter prj = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;

            var stk = prj.StackManager.ListFind(this.StackID);
            for (int i = 0; i < stk._speakerCnt; ++i)
            {
                var spk = prj.SpkManager.ListFind(stk._speaker[i]);

                var param = spk.SpkConfigure.SpkSteeringConfigure;
                int offset = i * 8;
                for (int j = 0; j < 8; j++)
                {
                    param.SpkSteeringDelayConfigure.Param[j]._delay = _steeringParameter.SteeringDelay[offset + j];
                    for (int k = 0; k < 120; k++)
                    {
                        param.SpkSteeringFilterConfigure.Param[j]._fircoeff[k] = _steeringParameter.SteeringFilters[offset + j]._filter[k];
                    }
                }
            }

            // Marking applied lets SaveSimulationResult store the maps rather than discard them.
            this.IsFilterApplied = true;
        }

        //-------------------------------
        // operation
        //-------------------------------
        /// <summary>
        /// アドオンの設定を使用してユニットのディレイ遅延時間を計算し<br />
        /// 遅延時間を元にスピーカユニットに供給されるフィルター（FIR）を作成
        /// </summary>
        public void CalculateFilter(SimulationInterfaceParameter param)
        {
            // Throws InvalidOperationException while a worker run is busy. Otherwise it recomputes
            // delays and filters synchronously without building any maps, which leaves both result
            // flags false.
            lock (_procLock)
            {
                if (IsBusy) throw new InvalidOperationException();

                Param = param;
                IsFilterApplied = false;
                IsSimulationCompleted = false;

                CalculateFilter();
            }
        }

        public void SetFilter(SpkInformation spk, int prest_no)
        {
            ProjectParameter prj = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter;

            var stk = prj.StackManager.ListFind(this.StackID);
            // prest_no is 1-based: preset 1 reads SpkConfig[0].
            var param = spk.PresetManager.SpkConfig[prest_no - 1].SpkSteeringConfigure;
            var offset_spk = Array.IndexOf(stk._speaker, spk._idx);
            var offset = offset_spk * 8;
            // offset_spk is the speaker's index in the stack's speaker array, for example 1 for
            // entries 8–15. A speaker outside the stack gives −1 and is rejected here before
            // offset is used.
            if (offset_spk < 0) throw new ArgumentException();

            for (int j = 0; j < 8; j++)
            {
                param.SpkSteeringDelayConfigure.Param[j]._delay = _steeringParameter.SteeringDelay[offset + j];
                for (int k = 0; k < 120; k++)
                {
                    param.SpkSteeringFilterConfigure.Param[j]._fircoeff[k] = _steeringParameter.SteeringFilters[offset + j]._filter[k];
                }
            }
        }

        public void SetResult(SimulationInterfaceParameter param, IDictionary<uint, ushort[,]> splMap)
        {
            lock (_procLock)
            {
                // Throws while busy. Otherwise it rebuilds filters from param and replaces the
                // maps with the given ones.
                if (IsBusy) throw new InvalidOperationException();

                Param = param;
                CalculateFilter();

                _splMap.ClearSplMap();

                // clone.
                foreach (var m in splMap) _splMap.SetSplMap(m.Key, m.Value);

                // Both flags become true only when at least one frequency map was supplied.
                var result = splMap.Count > 0;
                IsSimulationCompleted = result;
                IsFilterApplied = result;
            }
        }

        public ushort[,] GetSplMap(uint freq)
        {
            return _splMap.GetSplMap(freq);
        }

        //-------------------------------
        // simulation
        //-------------------------------
        public bool ClearSimulationResult()
        {
            // Resets only the flags; stored maps and filters stay, and the method always returns
            // true.
            IsSimulationCompleted = false;
            IsFilterApplied = false;
            return true;
        }

        public void SaveSimulationResult(ushort preset_number)
        {
            // Stores the current maps for the preset only when results were applied. Otherwise any
            // saved maps for that preset are discarded.
            if (IsFilterApplied)
            {
                // シミュレーション結果保存
                _splMap.SaveSplMap(preset_number);
            }
            else
            {
                _splMap.TrashSplMap(preset_number);
            }
        }

        public void LoadSimulationResult(ushort preset_number)
        {
            // The success of the load sets both flags together.
            var result = _splMap.LoadSplMap(preset_number);
            IsSimulationCompleted = result;
            IsFilterApplied = result;
        }

        public IDictionary<uint, ushort[,]> GetSavedSimulationResult(ushort preset_number)
        {
            return _splMap.GetSavedSplMap(preset_number);
        }

        public void DeleteSavedSimulationResult(ushort preset_number)
        {
            _splMap.TrashSplMap(preset_number);
        }

        //-------------------------------------------------------------------------
        // simulation
        //-------------------------------------------------------------------------
		public void Copy(SteeringSimulationProcessor source)
		{
            // Copies filter results, then saved maps for preset numbers 0 through 32 inclusive (33
            // slots).
            _steeringParameter.Copy(source._steeringParameter);

			for (ushort i = 0; i <= 32; ++i)
			{
				var src = source.GetSavedSimulationResult(i);
				var dest = GetSavedSimulationResult(i);
				// This instance's saved dictionary for the preset is emptied and refilled with the
				// source's keys and array values.
				dest.Clear();
				foreach (var s in src) dest.Add(s.Key, s.Value);
			}

			this.IsSimulationCompleted = source.IsSimulationCompleted;
			this.IsFilterApplied = source.IsFilterApplied;
		}

		private void ProcSimulation()
		{
			// Any exception from Calculate makes result false and leaves IsSimulationCompleted
			// unset. The finally block reports in either case.
			var result = true;

			try
			{
                Calculate();
                this.IsSimulationCompleted = true;
			}
			catch (Exception)
			{
                result = false;
            }
            finally
			{
                // Captured on the worker so the queued action can tell whether this thread is
                // still the current run.
                var current = Thread.CurrentThread;
                // The action checks under the lock, then calls completion outside it. Delegate
                // BeginInvoke queues it to the thread pool and returns at once, so the worker ends
                // without waiting.
                Action action = () =>
                {
                    lock (_procLock)
                    {
                        // A run that was terminated and replaced must not finish the newer run.
                        if (_process != current) return;
                    }
                    OnThreadProcSimulataionCompoleteCallback(result);
                };

                // return to caller side thread.
                action.BeginInvoke(null, null);
            }
		}

		// ---------
		// for WPPL
		// ---------
		private void Prepare()
		{
			// Release runs first, so every run starts from empty maps, cleared filters and
			// IsSimulationCompleted false.
			Release();

			// Without settings or parameters the scale and complex maps stay unprepared.
			if (SteeringSimulationConfigure == null || Param == null) return;

            // setup parameter for offset calculation.
            var speaker_count = MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListSpkInformation.Count(spk => spk._stack == StackID);
            // Order matters: the horizontal offset feeds the pixel scale, and the scale feeds the
            // vertical offset. The speaker count covers speakers whose _stack equals this StackID.
            Param.ZeroOffset.x_pos = EnvProcessor.CalcHorizontalBehindSize(Param.Stack, SteeringSimulationConfigure.SpeakerUnitSize, speaker_count);
			_simulationCoef.pixelPerMilliMeter = EnvProcessor.CalcPixelPerMilliMeter((long)SteeringSimulationConfigure.MapSize.MapSize.width, Param.Space._width, Param.ZeroOffset.x_pos);
			Param.ZeroOffset.y_pos = EnvProcessor.CalcVirticalOffsetMilliMeter(_simulationCoef.pixelPerMilliMeter, (long)SteeringSimulationConfigure.MapSize.y_offset);

			// One complex map per speaker, matching the eight unit positions per map that
			// SteeringMapProcessor requires.
			_complexMaps.Prepare(speaker_count);
		}

		private void Release()
		{
			// Clears the completion flag, complex maps, SPL maps and filter results, all of which
			// a run rebuilds.
			IsSimulationCompleted = false;
			_complexMaps.Clear();
			_splMap.ClearSplMap();

            _steeringParameter.Release();
		}

		/// <summary>
		/// シミュレーションを行う処理
		/// </summary>
		private void Calculate()
		{
			// check argument
			if (SteeringSimulationConfigure == null || Param == null) throw new ArgumentNullException();

			// system reset & prepare variables
			Prepare();

			// マップ計算用地点作成
			var firstUnitPos = EnvProcessor.CalcFirstDriverUnitPosition(Param.Stack, SteeringSimulationConfigure.SpeakerUnitDetailParam, Param.DriverUnitNum);
			// Uses the offsets and pixel scale set by Prepare, so it must follow Prepare.
			var unitPos = EnvProcessor.CalcUnitsPosition(firstUnitPos, Param.ZeroOffset.x_pos, SteeringSimulationConfigure.MapSize.MapSize.height, _simulationCoef.pixelPerMilliMeter, SteeringSimulationConfigure.SpeakerUnitDetailParam.driver_units_distance, Param.Stack.angle, Param.DriverUnitNum);

			// フィルタ作成
			var fp = CalculateFilter();

			// マップ作成
			var freq_list = new List<uint>(Constant.SteeringSimulationFrequencies);
			// Moves the requested frequency to the front so its map is built and reported first.
			// Remove drops only its first occurrence, and a frequency missing from the list is
			// added anyway.
			freq_list.Remove(Param.Frequency);
			freq_list.Insert(0, Param.Frequency);
			foreach (var freq in freq_list)
			{
				// The same delay and FIR objects serve every frequency; only the frequency index
				// changes.
				CreateMap(unitPos, freq, fp.Delay, fp.Fir);
			}
		}

        /// <summary>
        /// Builds the delays, then the FIR (with CD coefficients only when enabled, for one or two
        /// beams), and merges both into _steeringParameter. ApplySimulation and SetFilter read that
        /// merged result. Any failed step throws.
        /// </summary>
        private FilterParameter CalculateFilter()
        {
            var fp = new FilterParameter();
            // create delay
            // convert physical to amplitude value.
            // convert amplitude to electroric value.
            var tmp = new DelayParameter.ParameterTAG();
            tmp.speaker_unit_height = SteeringSimulationConfigure.SpeakerUnitDetailParam.driver_units_distance;
            tmp.sound_verocity = SteeringSimulationConfigure.SoundVelocity;
            tmp.is_multi_steering = Param.IsMultiSteering;
            tmp.first_beam = Param.Beam1;
            tmp.second_beam = Param.Beam2;
            fp.Delay = new DelayParameter();
            // tmp is passed by ref, so Calculate may update its fields.
            var result = fp.Delay.Calculate(Param.DriverUnitNum, ref tmp);
			if (result == false) { throw new Exception(); }

            // create fir
            // fir parameter class initialize parameter & memory allocation.
            fp.Fir = new FirParameter(Param.DriverUnitNum, SteeringSimulationConfigure.ArithmetricParam.freq_count, SteeringSimulationConfigure.ArithmetricParam.freqs);
            // set coefficient
            if (Param.IsEnableCD)
            {
                // CD parameter class initialize parameter & memory allocation.
                var fir_cd = new FirProcessor(SteeringSimulationConfigure.ArithmetricParam.freq_count, SteeringSimulationConfigure.ArithmetricParam.freqs);
                // cd
                //		drive_units   ...   ****** input ******
                //		spkUnitInterval ...   ****** input ******
                //		vd2           ...   ****** input ******
                //		angle2        ...   ****** input ******
                //		fir_oct.re    ...   **** not input ****
                // or
                //		drive_units   ...   ****** input ******
                //		spkUnitInterval ...   ****** input ******
                //		vd1           ...   ****** input ******
                //		angle1        ...   ****** input ******
                //		vd2           ...   ****** input ******
                //		angle2        ...   ****** input ******
                //		fir_oct.re    ...   **** not input ****
                if (!Param.IsMultiSteering)
                {
                    // A single beam uses only Beam1's vd and angle.
                    fir_cd.Calculate(fp.Fir, Param.DriverUnitNum, SteeringSimulationConfigure.SpeakerUnitDetailParam.driver_units_distance, Param.Beam1._vd, Param.Beam1._angle);
                }
                else
                {
                    // Multi-steering adds Beam2's vd and angle.
                    fir_cd.Calculate(fp.Fir, Param.DriverUnitNum, SteeringSimulationConfigure.SpeakerUnitDetailParam.driver_units_distance, Param.Beam1._vd, Param.Beam1._angle, Param.Beam2._vd, Param.Beam2._angle);
                }
            }

            // plus to filter
            result = _steeringParameter.Calculate(fp.Delay, fp.Fir);
            // A failed merge aborts the run or filter calculation with an exception.
            if (result == false) { throw new Exception(); }

            return fp;
        }

        /// <summary>
        /// Computes one frequency: its table index is derived from the start frequency, a fresh map
        /// processor gets the shared settings and this run's filters, then the complex maps are
        /// composited into an SPL map.
        /// </summary>
        private void CreateMap(List<System.Windows.Point> unitPos, uint freq, DelayParameter delay_obj, FirParameter fir_obj)
		{
			// create map.
			int index = EnvProcessor.CalcFrequencyIndex(freq, SteeringSimulationConfigure.FreqParam.start);
			var sm = new SteeringMapProcessor();
			sm.SimulationCoef = this._simulationCoef;
			sm.StackEnv = this.Param.Stack;
			sm.SimulationAngle = SteeringSimulationConfigure.AngleParam;
			sm.SimulationPolar = SteeringSimulationConfigure.ArithmetricParam;
			sm.Delay = delay_obj;
			sm.Fir = fir_obj;

			var result = sm.Calculate(unitPos, index, _complexMaps);
			// A failed map calculation throws before any SPL map exists for this frequency.
			if (result == false) { throw new Exception(); }

			// composite.
			try
			{
				var composite = new SteeringCompositionProcessor();
				composite.Prepare();

				_splMap.CreateSplMap(freq);
				result = composite.Composite(StackID, freq, _complexMaps, _splMap);
				if (result == false) { throw new Exception(); }
			}
			catch (Exception)
			{
				// A composition failure removes the half-built SPL map for this frequency before
				// rethrowing, so the rest of the run stops.
				_splMap.RemoveSplMap(freq);
				throw;
			}

			// Reported only after compositing succeeds, with the stored map for this frequency.
			OnThreadProcSplMapCompleteCallback(freq, _splMap.GetSplMap(freq));
		}

        /// <summary>
        /// Pairs the delay and FIR results that CalculateFilter returns to Calculate.
        /// </summary>
        private sealed class FilterParameter
        {
            public DelayParameter Delay;
            public FirParameter Fir;
        }
	}
}
