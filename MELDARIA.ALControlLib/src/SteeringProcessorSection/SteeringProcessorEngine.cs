/*
 * Turns one or two audience areas into beam steering angles and bands for a speaker stack, and
 * routes per-stack simulation, filter and result-preset requests to the simulation processor kept
 * for that stack. CalculateBeamSetting converts audience millimetre positions into map pixel
 * coordinates, splits the stack's driver units between the audiences and computes each beam in
 * CalculateBeamSettingCore. The simulation members all look up processors in one shared
 * SteeringSimulationManager, which the IO processor also wraps, so imports and exports act on the
 * same processors. Completion results reach the registered callback asynchronously as codes: -1
 * when a run cannot start, 0 for success, 1 for failure and 2 for a cancelled run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;


namespace MELDARIA.ALControlLib.SteeringProcessorSection
{
    /// <summary>
    /// Holds no stack state of its own; every stack-specific call resolves its processor by stack
    /// id through _simulators, and UI refresh goes through BeginRaisePropertyChanged on the stack
    /// entities of MainControlProcessor.
    /// </summary>
    public sealed class SteeringProcessorEngine : ISteeringProcessor
    {
        /// <summary>
        /// simulators
        /// </summary>
        private readonly SteeringSimulationManager _simulators;

        /// <summary>
        /// Simulation Result IO Processor
        /// </summary>
        private readonly SteeringSimulationIOProcessor _ioProc;

        public SteeringProcessorEngine()
        {

            // Both callbacks start unset, so completion events are dropped until the Set methods
            // are called.
            this.SplMapCompleteCallback = null;
            this.SimulationCompleteCallback = null;

            _simulators = new SteeringSimulationManager();
            // The IO processor is given the same manager, so Import and Export read and write the
            // processors used by every other method here.
            _ioProc = new SteeringSimulationIOProcessor(_simulators);
        }

        private SteeringSplMapCompleteCallback SplMapCompleteCallback;
        public void SetSteeringSplMapCompleteCallback(SteeringSplMapCompleteCallback callback)
        {
            this.SplMapCompleteCallback = callback;
        }

        private SteeringSimulationCompleteCallback SimulationCompleteCallback;
        public void SetSteeringSimulationCompleteCallback(SteeringSimulationCompleteCallback callback)
        {
            this.SimulationCompleteCallback = callback;
        }

        private void OnSteeringSimulationSplMapCompleted(ushort stack_id, uint freq, ushort[,] spl)
        {
            if (SplMapCompleteCallback != null)
            {
                 // Invoked asynchronously through BeginInvoke, so the caller's thread is not
                 // blocked by the handler; only stack_id is forwarded, while freq and spl are not
                 // passed on.
                 SplMapCompleteCallback.BeginInvoke(stack_id, null, null);
            }
        }

        private void OnSteeringSimulationCompleted(uint req_id, bool result, ushort stack_id)
        {
            // The processor's boolean outcome is mapped to the int code shared with the -1 and 2
            // codes raised elsewhere in this class.
            int value = 0; // Success
            if (!result)
            {
                value = 1; // Failure
            }

            SimulationCompleteCallback_Invoke(req_id, value, stack_id);
        }

        private void SimulationCompleteCallback_Invoke(uint req_id, int result, ushort stack_id)
        {
            if (SimulationCompleteCallback == null)
            {
                return;
            }

            // Fire-and-forget: BeginInvoke queues the handler and the result is never collected
            // with EndInvoke.
            SimulationCompleteCallback.BeginInvoke(req_id, result, stack_id, null, null);

        }


        /// <summary>
        /// Calculate Beam Inforamtion using User defined Audience Process.
        /// </summary>
        /// <param name="stack_id"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public IList<BeamSteeringInformation> CalculateBeamSetting(ushort stack_id, CalculateBeamSettingInterfaceParameter param)
        {
            #region Detect Audience
            // An audience counts only when _use is 1 and its direction vector is not zero in both
            // axes; disabled or zero-length audiences are dropped before counting.
            var audiences = param.Audience
                   .Where((aud) => aud._use == 1 && (aud.x_vec != 0 || aud.y_vec != 0))
                   .ToList();

            // Exactly one or two usable audiences are accepted, matching the two beam slots
            // returned at the end.
            if (audiences.Count <= 0 || 2 < audiences.Count)
            {
                throw new ArgumentException("Invaild Audience.");
            }
            #endregion

            var steerParam = MainControlProcessor.GetInstance().AppParameterInterface.Parameter.SteeringParameter;

            var stackInfo = MainControlProcessor
                            .GetInstance()
                            .ProjectParameterInterface
                            .Parameter
                            .StackManager
                            .ListFind(stack_id);

            var unit_cnt = stackInfo._speakerCnt;

            // Each speaker unit holds eight driver units, so a stack of 2 speakers yields 16
            // driver unit positions.
            var driverunit_per_stack = unit_cnt * 8;

            var hBehindSize = EnvProcessor.CalcHorizontalBehindSize(param.Stack, steerParam.SpeakerUnitSize, unit_cnt);

            var pixelPerMilliMeter = EnvProcessor.CalcPixelPerMilliMeter((long)steerParam.MapSize.MapSize.width, param.Space._width, hBehindSize);
            var vOffset = EnvProcessor.CalcVirticalOffsetMilliMeter(pixelPerMilliMeter, (long)steerParam.MapSize.y_offset);

            var firstUnitPos = EnvProcessor.CalcFirstDriverUnitPosition(param.Stack, steerParam.SpeakerUnitDetailParam, driverunit_per_stack);
            // unitsPos holds one map pixel position per driver unit, in the order later used to
            // hand contiguous runs of units to each audience.
            var unitsPos = EnvProcessor.CalcUnitsPosition(firstUnitPos,
                                                                    hBehindSize,
                                                                    steerParam.MapSize.MapSize.height,
                                                                    pixelPerMilliMeter,
                                                                    steerParam.SpeakerUnitDetailParam.driver_units_distance,
                                                                    param.Stack.angle,
                                                                    driverunit_per_stack);

            #region QueryInstance
            var querys = new List<BeamCalcRequestInfo>();
            foreach (var aud in audiences)
            {
                var req_val = new BeamCalcRequestInfo();

                // Millimetres become pixels by scaling with pixelPerMilliMeter; Y is flipped
                // against the map height so that audience Y grows upward while map Y grows
                // downward, e.g. height 600, y_pos 100 and 2 px/mm give Y = 400.
                req_val.AudienceStart.X = aud.x_pos * pixelPerMilliMeter;
                req_val.AudienceStart.Y = steerParam.MapSize.MapSize.height - (aud.y_pos * pixelPerMilliMeter);
                req_val.AudienceEnd.X = (aud.x_pos + aud.x_vec) * pixelPerMilliMeter;
                req_val.AudienceEnd.Y = steerParam.MapSize.MapSize.height - ((aud.y_pos + aud.y_vec) * pixelPerMilliMeter);

                querys.Add(req_val);
            }

            // Driver units are split evenly between the audiences: with 16 units and two audiences
            // each beam gets 8, so query 0 spans units 0..7 and query 1 spans units 8..15; with
            // one audience it spans all 16.
            var unit_cnt_per = driverunit_per_stack / querys.Count;
            for (var i = 0; i < querys.Count; i++)
            {
                querys[i].DriverAngle = param.Stack.angle;
                querys[i].DriverUnitStart = unitsPos[unit_cnt_per * i];
                querys[i].DriverUnitEnd = unitsPos[(unit_cnt_per * i) + unit_cnt_per - 1];
            }

            // skip calc if all audiences place behind.
            {
                // The smallest Y is the topmost driver unit on the map; an audience whose start
                // and end both lie above that line is rejected before any beam is calculated.
                var unitTop = unitsPos.Min(unit => unit.Y);
                if (querys.Any(req => req.AudienceStart.Y < unitTop && req.AudienceEnd.Y < unitTop))
                {
                    throw new ArgumentException("Invaild Audience Position.");
                }
            }
            #endregion

            var calcedBeams = new List<BeamCalcResponseInfo>();
            foreach (var query in querys)
            {
                var result = CalculateBeamSettingCore(query);
                calcedBeams.Add(result);
            }

            #region Ajuste Beam angle
            // A first beam angle below the second means the two beams cross; the audience areas
            // are exchanged between the two queries while each query keeps its own driver units,
            // and both beams are recomputed.
            if (calcedBeams.Count > 1 &&
                calcedBeams[0].BeamAngle < calcedBeams[1].BeamAngle)
            {
                var tmp = querys[0].AudienceStart;
                querys[0].AudienceStart = querys[1].AudienceStart;
                querys[1].AudienceStart = tmp;

                tmp = querys[0].AudienceEnd;
                querys[0].AudienceEnd = querys[1].AudienceEnd;
                querys[1].AudienceEnd = tmp;

                calcedBeams.Clear();
                foreach (var query in querys)
                {
                    var result = CalculateBeamSettingCore(query);
                    calcedBeams.Add(result);
                }
            }
            #endregion

            #region Check result and Fill
                 // awlays return 2 items.
            var ret = new List<BeamSteeringInformation>();
            // Two entries are always returned; a slot with no calculated beam is left as newly
            // constructed, and a filled slot gets _use 1 plus rounded values (Math.Round rounds
            // halves to even, so 22.5 becomes 22).
            for (var i = 0; i < 2; i++)
            {
                var info = new BeamSteeringInformation();
                ret.Add(info);

                if (i < calcedBeams.Count)
                {
                    var calced = calcedBeams[i];
                    info._use = 1;
                    info._angle = (long)Math.Round(calced.BeamAngle);
                    info._band = (long)Math.Round(calced.BeamBand);
                }
            }

            // Check Items
            if (calcedBeams.Count > 1 &&
                calcedBeams[0].BeamAngle < calcedBeams[1].BeamAngle)
            {
                // Reached only if the beams still cross after the audience exchange above.
                throw new System.ArithmeticException("Beam is crossed.");
            }

            foreach (var item in ret)
            {
                // Range checks run on the rounded values of both returned entries: angles must lie
                // within -45..45 degrees and bands within 0..45 degrees.
                if (item._angle < -45 || 45 < item._angle)
                {
                    throw new System.ArithmeticException("Angle is out of range.");
                }

                if (item._band < 0 || 45 < item._band)
                {
                    throw new System.ArithmeticException("Band is out of range.");
                }
            }

            #endregion

            return ret;
        }

        /// <summary>
        /// Carries one beam's input in map pixel coordinates: the audience segment, the first and
        /// last driver unit assigned to that beam and the stack angle in degrees.
        /// </summary>
        sealed private class BeamCalcRequestInfo
        {
            public Point AudienceStart;
            public Point AudienceEnd;
            public Point DriverUnitStart;
            public Point DriverUnitEnd;
            public double DriverAngle;

            public void SwapAudience()
            {
                var buf = AudienceStart;
                AudienceStart = AudienceEnd;
                AudienceEnd = buf;
            }
        }

        /// <summary>
        /// Beam result in degrees: BeamAngle is the upper edge of the beam and BeamBand its width
        /// down to the lower edge.
        /// </summary>
        sealed private class BeamCalcResponseInfo
        {
            public double BeamAngle;
            public double BeamBand;
        }


        private BeamCalcResponseInfo CalculateBeamSettingCore(BeamCalcRequestInfo reqInfo)
        {
            // Angles come from Math.Atan2 on map vectors, where Y points down; each angle is
            // turned into degrees, offset by the stack angle and negated, so a direction above the
            // drivers gives a positive value.
            Func<Vector, double> untangent = (Vector vec) => Math.Atan2(vec.Y, vec.X);

            // Adjust Audience
            // Adjust audiece order.
            // Sorting audience with ascending angle
            var StartAngle = untangent(reqInfo.AudienceStart - reqInfo.DriverUnitStart);
            // Orders the audience ends so AudienceStart has the larger Atan2 angle seen from the
            // first driver unit; after this, AudienceEnd is the end that sets the upper edge of
            // the beam.
            var EndAngle = untangent(reqInfo.AudienceEnd - reqInfo.DriverUnitStart);
            if (StartAngle < EndAngle)
            {
                reqInfo.SwapAudience();
            }

            var AudVec = reqInfo.AudienceEnd - reqInfo.DriverUnitStart;
            // Upper edge is taken from the first driver unit to the audience end, lower edge from
            // the last driver unit to the audience start, so the beam covers the whole audience
            // from the whole driver run. Example with stack angle 0: first unit (0,100) to end
            // (100,0) gives Atan2 -45 degrees, so upper is 45; last unit (0,120) to start
            // (100,120) gives 0, so lower is 0 and the band is 45.
            var upper = -(untangent(AudVec) * 180 / Math.PI + reqInfo.DriverAngle);

            var AudVec2 = reqInfo.AudienceStart - reqInfo.DriverUnitEnd;
            var lower = -(untangent(AudVec2) * 180 / Math.PI + reqInfo.DriverAngle);

            var LeftCornerStart = reqInfo.DriverUnitStart;
            var LeftCorrnerVec = reqInfo.AudienceStart - LeftCornerStart;
            var LeftCornerlower = -(untangent(LeftCorrnerVec) * 180 / Math.PI + reqInfo.DriverAngle);

            var LeftCornerVec2 = reqInfo.AudienceEnd - LeftCornerStart;
            var LeftCornerUpper = -(untangent(LeftCornerVec2) * 180 / Math.PI + reqInfo.DriverAngle);

            if (LeftCornerUpper < LeftCornerlower)
            {
                throw new System.ArithmeticException("Beam is irradiated to behind audience.");
            }

            // A lower edge beyond 90 degrees points past straight up from the stack and is
            // rejected.
            if (lower > 90)
            {
                throw new System.ArithmeticException("Audience Position Error.");
            }

            var result = new BeamCalcResponseInfo();
            result.BeamAngle = upper;
            // A negative width is clamped to zero, so a beam whose lower edge ends above its upper
            // edge gets band 0 rather than a negative band.
            result.BeamBand = Math.Max(0, upper - lower);

            return result;
        }



        public void BeginSimulation(uint req_id, SimulationInterfaceParameter param)
        {
            var proc = _simulators.GetSteeringSimulationProcessor(param.StackID);
            if (proc == null)
            {
                // When no processor is available for the stack the failure is reported through the
                // callback with -1 rather than by an exception.
                SimulationCompleteCallback_Invoke(req_id, -1, param.StackID);
                return;
            }

            // Callbacks are attached to the processor on every run, before it is started, so its
            // completion events are routed through this class's result mapping.
            proc.SetSplMapCompleteCallback(OnSteeringSimulationSplMapCompleted);
            proc.SetSimulationCompleteCallback(OnSteeringSimulationCompleted);

            var result = proc.BeginSimulation(req_id, param);
            if (!result)
            {
                // If the processor refuses to start, -1 is reported; otherwise the result arrives
                // later through OnSteeringSimulationCompleted.
                SimulationCompleteCallback_Invoke(req_id, -1, param.StackID);
            }
        }


        public void CancelSimulation(ushort stack_id)
        {
            var proc = _simulators.FindByStack(stack_id);
            if (proc != null)
            {
                // IsBusy is read before cancelling, so the cancel code 2 is reported only when a
                // run was in progress at the moment of the call.
                bool proc_canceled = proc.IsBusy;

                proc.CancelSimulation();
                // Cancelling also clears the stack's simulation result through
                // NotifySimulationChanged.
                NotifySimulationChanged(stack_id);

                if (proc_canceled)
                {
                    // The request id comes from the processor, since the caller passes only the
                    // stack id.
                    SimulationCompleteCallback_Invoke(
                        proc.CurrentRequestID,
                        2,
                        stack_id);
                }
            }
        }


        /// <summary>
        /// Calc Filter for MELDARIA device.
        /// </summary>
        public void CalculateFilter(SimulationInterfaceParameter param)
        {
            // Unlike BeginSimulation, the returned processor is used without a null check.
            var proc = _simulators.GetSteeringSimulationProcessor(param.StackID);
            proc.CalculateFilter(param);
        }

        /// <summary>
        /// Update Filter In MELDARIA device.
        /// </summary>
        /// <param name="spk"></param>
        /// <param name="preset_no"></param>
        public void SetFilter(SpkInformation spk, int preset_no)
        {
            var proc = _simulators.GetSteeringSimulationProcessor(spk._stack);
            proc.SetFilter(spk, preset_no);
        }


        /// <summary>
        /// It will return SPL Map last simulated on the Stack.
        /// </summary>
        /// <param name="stack_id"></param>
        /// <returns></returns>
        public ushort[,] GetSplMap(ushort stack_id, uint freq)
        {
            // Returns null when the stack has no processor; otherwise the processor supplies the
            // map for the given frequency.
            var proc = _simulators.FindByStack(stack_id);
            if (proc == null)
            {
                return null;
            }

            return proc.GetSplMap(freq);
        }

        /// <summary>
        /// <see cref="ISteeringProcessor.GetSplMap(ushort)"/>
        /// </summary>
        /// <param name="stack_id"></param>
        /// <returns></returns>
        public IDictionary<uint, ushort[,]> GetSplMap(ushort stack_id)
        {
            var proc = _simulators.FindByStack(stack_id);
            if (proc == null)
            {
                return new Dictionary<uint, ushort[,]>();
            }

            // Reads saved result slot 0; a missing stack, a null result or an empty result all
            // give an empty dictionary instead of null.
            var savedResult = proc.GetSavedSimulationResult(0);

            if (savedResult == null ||
                savedResult.Count == 0)
            {
                return new Dictionary<uint, ushort[,]>();
            }

            // The dictionary is copied, but the ushort[,] maps inside it are the same array
            // instances as in the processor's saved result.
            return new Dictionary<uint, ushort[,]>(savedResult);
        }






        public bool CanSimulate(ushort stack_id)
        {
            var proc = _simulators.FindByStack(stack_id);
            // == null is possible. after kernel reset.

            return (proc == null || proc.IsSimulationCompleted == false);
        }

        /// <summary>
        /// It finds whether Stack can be applied.
        /// </summary>
        /// <param name="proc"></param>
        /// <returns></returns>
        private bool CanApply(SteeringSimulationProcessor proc)
        {
            // Applying needs a completed simulation that has not yet been applied to the filter.
            if ((proc == null) ||
                (proc.IsSimulationCompleted == false))
            {
                return false;
            }

            return (proc.IsFilterApplied == false);
        }

        public bool CanApply(ushort stack_id)
        {
            var proc = _simulators.FindByStack(stack_id);

            return CanApply(proc);
        }

        public void Apply(ushort stack_id)
        {
            var proc = _simulators.FindByStack(stack_id);
            if (!CanApply(proc))
            {
                // Apply is a silent no-op when the stack cannot be applied, so callers that need
                // to know should ask CanApply first.
                return;
            }

            proc.ApplySimulation();
        }




        public bool IsApplied(ushort stack_id)
        {
            var proc = _simulators.FindByStack(stack_id);

            return (proc != null && proc.IsFilterApplied);
        }

        public bool NotifySimulationChanged(ushort stack_id)
        {
            var result = false;

            try
            {
                var proc = _simulators.FindByStack(stack_id);
                if (proc == null)
                {
                    return false;
                }

                // Returns whatever ClearSimulationResult reports; a missing processor or any
                // exception during lookup or clearing yields false.
                result = proc.ClearSimulationResult();
            }
            catch
            {
            }

            return result;
        }

        public bool RemoveSimulationInformation(ushort stack_id)
        {
            var result = _simulators.RemoveSteeringSimulationProcessor(stack_id);

            // when delete stack.
            var stackEntity = MainControlProcessor.GetInstance().Interface.GetStack(stack_id);
            if (stackEntity != null)
            {
                var stack = stackEntity.Steering;
                // The stack's CanSimulate and CanApply bindings are refreshed after removal
                // because both depend on whether a processor exists.
                stack.BeginRaisePropertyChanged(() => stack.CanSimulate);
                stack.BeginRaisePropertyChanged(() => stack.CanApply);
            }

            return result;
        }

        public void ClearSimulationInformation()
        {
            // After every processor is dropped, each stack of every stack link is told to re-query
            // CanSimulate and CanApply.
            _simulators.Clear();

            foreach (var stacklink in MainControlProcessor.GetInstance().Interface.GetStackLinkEntities())
            {
                foreach (var stack in stacklink.StackEntities)
                {
                    stack.Steering.BeginRaisePropertyChanged(() => stack.Steering.CanSimulate);
                    stack.Steering.BeginRaisePropertyChanged(() => stack.Steering.CanApply);
                }
            }
        }


        #region SetResult

        public void SaveResult(ushort stack_id, ushort preset_number)
        {
            var proc = _simulators.FindByStack(stack_id);
            if (proc == null)
            {
                return;
            }

            // Stacks without a processor are skipped, so saving a preset only stores results that
            // already exist.
            proc.SaveSimulationResult(preset_number);
        }

        public void SaveResult(CircleInformation circle, ushort preset_number)
        {
            // Only the first _stackCnt entries of circle._stack are used.
            for (int i = 0; i < circle._stackCnt; ++i)
            {
                this.SaveResult(circle._stack[i], preset_number);
            }
        }

        public void LoadResult(CircleInformation circle, ushort preset_number)
        {
            for (int i = 0; i < circle._stackCnt; ++i)
            {
                var proc = _simulators.FindByStack(circle._stack[i]);
                if (proc != null)
                {
                    // Stacks without a processor load nothing, yet their StackSplMap change is
                    // still raised, and the stack entity is fetched without a null check.
                    proc.LoadSimulationResult(preset_number);
                }

                var stack = MainControlProcessor.GetInstance().Interface.GetStack(circle._stack[i]).Steering;
                stack.BeginRaisePropertyChanged(() => stack.StackSplMap);
            }
        }

        public void DeleteResult(ushort stack_id, ushort preset_number)
        {
            var proc = _simulators.FindByStack(stack_id);
            if (proc == null)
            {
                return;
            }

            // Deletes only the saved preset on this stack's processor; a missing processor is
            // ignored.
            proc.DeleteSavedSimulationResult(preset_number);
        }


        #endregion



        public void CreateClone(ushort source_stack_id, ushort destination_stack_id)
        {
            var sourceProc = _simulators.FindByStack(source_stack_id);
            if (sourceProc == null)
            {
                return;
            }

            // The destination processor is obtained through GetSteeringSimulationProcessor and
            // copied from the source; a missing source leaves the destination untouched.
            var proc = _simulators.GetSteeringSimulationProcessor(destination_stack_id);
            proc.Copy(sourceProc);
        }

        #region Intarface method

        public void Import(SimulationInterfaceParameter param, IDictionary<uint, ushort[,]> splMap)
        {
            var proc = _simulators.GetSteeringSimulationProcessor(param.StackID);
            // Places an externally supplied result set on the processor for param.StackID, keyed
            // by frequency as in GetSplMap.
            proc.SetResult(param, splMap);
        }


        public void Import(string dir)
        {
            // Import and Export work on directories through the IO processor that shares
            // _simulators with this class.
            _ioProc.Import(dir);
        }

        public void Export(string dir)
        {
            _ioProc.Export(dir);
        }

        #endregion
    }
}
