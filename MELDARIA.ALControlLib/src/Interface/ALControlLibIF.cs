/*
 * Declares the library's shared enums and four entity types that sit between screens and the
 * project's configuration data. SteeringAudienceEntity shows one of two audience areas from a
 * stack's current steering parameters in display units and stores them back in millimetres. Each
 * write marks the stack as edited and asks the steering processor to re-simulate.
 * SecurityPresetEntity reads and writes one preset slot, either in a work-memory copy or in the
 * project's live security configuration. MixerMatrixEntity turns one input channel's two output
 * routes into booleans and requests each change through the main processor;
 * ImpedimentFilterEntityManager keeps a lock-guarded list behind a read-only view.
 */
using System;
using System.Collections.ObjectModel;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.ALControlLib.MainControlProcessorSection;
using MELDARIA.ALControlLib.ProjectParameterSection;

namespace MELDARIA.ALControlLib.Interface
{
	public class ALControlLibIF
	{
		public enum TransactionTypeENUM
		{
			Online,
			Offline,
			UdpNetworkScanning,
			TcpNetworkScanning,
			UdpFindSpeaker,
			TcpFindSpeaker,
			IPChanging,
			CheckSpeaker,
			SynchronizationAuto,
			FwUploading,
			UnitIdUpdating,
			SynchronizeChecking,
			Synchronization,
			RealTimeCommunicating,
			ControlLed,
			BulkDownloading,
			BulkUploading,
			ProjectImporting,
			ProjectExporting,
			LogExporting,
			BeamSteeringSimurating,
			Connect,

			// Named by the screens only (ALControlInfrastructure TransactionManager, ALControl wizard); the engine raises none of these.
			GetUnknowUnitList,
			SetLogicoPosSetting,
			SyncLogicoPosSetting,
			SetLogicoArrayModeSetting,
			SyncLogicoArrayModeSetting,
			SetDSPSetting,
			SetArrayQuantity,
			SetAudioSetting,
			AllInit,
			SetArraySimulation,
			SetDSPSimulation,
			SetAreaSetAudioEngine,
			SetConnectedArrayDataInfo,
			SetAutoSimulation,
			SetManualSimulation,
			SimulationStop,
			BandySetting,
			ArraySetting,
			EQSetting,
			FaderSetting,
			PowerSetting,
			SoftLimiter,
			ShowArrayModelInfo
		}

		/// <summary>
		/// Success is 0 and Failure is -1, so a zero result means success.
		/// </summary>
		public enum TransactionResultENUM
		{
			Success,
			Failure = -1
		}

		public enum SpeakerInformationState
		{
			Normal,
			LackOfUnit,
			Abnormal,
			NoUnit,
			MultiCircle,
			Error
		}

		/// <summary>
		/// LedOn is 1 and LedOff is 2, unlike ControlLed below where Off is 0 and On is 1, so the
		/// two byte values must not be swapped.
		/// </summary>
		public enum UdpControlId : byte
		{
			LedOn = 1,
			LedOff
		}

		public enum ControlLed : byte
		{
			Off,
			On
		}

		/// <summary>
		/// FatalError is -1 and Success is 0; Failure and Canceled follow as 1 and 2.
		/// </summary>
		public enum SimulationResult
		{
			FatalError = -1,
			Success,
			Failure,
			Canceled
		}

		/// <summary>
		/// Backed by ushort; All is 0 here.
		/// </summary>
		public enum LogSearchInfoTypeENUM : ushort
		{
			All,
			DateYear,
			DateMonth,
			DateDay,
			User,
			Operation,
			Stack,
			Speaker
		}

		/// <summary>
		/// Unlike LogSearchInfoTypeENUM, All is the last member (value 8) and Id is 0, so values
		/// from the two enums don't line up.
		/// </summary>
		public enum ImpLogSearchInfoTypeENUM : ushort
		{
			Id,
			DateYear,
			DateMonth,
			DateDay,
			Impediment,
			Mode,
			Stack,
			Speaker,
			All
		}
	}
}
namespace MELDARIA.ALControlLib.Entities
{
	/// <summary>
	/// Edits one audience area of the parent stack's current steering parameters. The parameters
	/// store a start point and a vector in millimetres; the properties expose a begin point and an
	/// end point in display units.
	/// </summary>
	public sealed class SteeringAudienceEntity : NotificationEntityBase
	{
		public StackEntity Parent { get; private set; }

		public uint ID { get; private set; }

		public bool IsEnabled
		{
			get
			{
				// Without a parent, a steering parameter set, or an ID of 0 or 1, the getter
				// reports the area as disabled rather than throwing.
				if ((object)Parent == null)
				{
					return false;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter == null)
				{
					return false;
				}
				if (ID < 0 || ID >= 2)
				{
					return false;
				}
				// The area counts as enabled only when the stored flag is exactly 1.
				if (currentSteeringEnvParameter.Audience[ID]._use != 1)
				{
					return false;
				}
				return true;
			}
			// Silently does nothing when there is no parent, no parameter set or no valid slot;
			// otherwise it stores 1 or 0, marks the stack edited and asks for a new simulation.
			set
			{
				if ((object)Parent == null)
				{
					return;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter != null && ID >= 0 && ID < 2)
				{
					currentSteeringEnvParameter.Audience[ID]._use = (value ? ((byte)1) : ((byte)0));
					BeginRaisePropertyChanged(() => IsEnabled);
					Parent.IsEditedForSteering = true;
					MainControlProcessor.GetInstance()?.SteeringProcessorInterface?.NotifySimulationChanged(Parent.ID);
				}
			}
		}

		public double BeginX
		{
			get
			{
				if ((object)Parent == null)
				{
					return 0.0;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter == null)
				{
					return 0.0;
				}
				if (ID < 0 || ID >= 2)
				{
					return 0.0;
				}
				// x_pos is held in millimetres and converted to display units on each read.
				return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(currentSteeringEnvParameter.Audience[ID].x_pos);
			}
			set
			{
				if ((object)Parent == null)
				{
					return;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter != null && ID >= 0 && ID < 2)
				{
					// EndX is read before x_pos moves and written back afterwards, so the end
					// point stays put and only the vector changes. Example: x_pos 1000 and x_vec
					// 500 give an end at 1500; moving the begin point to 1200 recomputes x_vec as
					// 1500 - 1200 = 300.
					double endX = EndX;
					currentSteeringEnvParameter.Audience[ID].x_pos = UtilityProcessor.ConvertSteering2MilliMeter(value);
					// Writing EndX here also raises EndX's change notification and repeats the
					// edit flag and simulation request.
					EndX = endX;
					BeginRaisePropertyChanged(() => BeginX);
					Parent.IsEditedForSteering = true;
					MainControlProcessor.GetInstance().SteeringProcessorInterface.NotifySimulationChanged(Parent.ID);
				}
			}
		}

		public double BeginY
		{
			get
			{
				if ((object)Parent == null)
				{
					return 0.0;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter == null)
				{
					return 0.0;
				}
				if (ID < 0 || ID >= 2)
				{
					return 0.0;
				}
				return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(currentSteeringEnvParameter.Audience[ID].y_pos);
			}
			set
			{
				if ((object)Parent == null)
				{
					return;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter != null && ID >= 0 && ID < 2)
				{
					// Same pattern as BeginX: the end point is captured first and restored, so
					// y_vec absorbs the move.
					double endY = EndY;
					currentSteeringEnvParameter.Audience[ID].y_pos = UtilityProcessor.ConvertSteering2MilliMeter(value);
					EndY = endY;
					BeginRaisePropertyChanged(() => BeginY);
					Parent.IsEditedForSteering = true;
					MainControlProcessor.GetInstance()?.SteeringProcessorInterface?.NotifySimulationChanged(Parent.ID);
				}
			}
		}

		public double EndX
		{
			get
			{
				if ((object)Parent == null)
				{
					return 0.0;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter == null)
				{
					return 0.0;
				}
				if (ID < 0 || ID >= 2)
				{
					return 0.0;
				}
				// The end point is never stored; it is derived as start plus vector before
				// conversion.
				return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(currentSteeringEnvParameter.Audience[ID].x_pos + currentSteeringEnvParameter.Audience[ID].x_vec);
			}
			set
			{
				if ((object)Parent == null)
				{
					return;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter != null && ID >= 0 && ID < 2)
				{
					// The new end is stored as a vector relative to the current begin point, which
					// stays unchanged.
					long end_x_pos = UtilityProcessor.ConvertSteering2MilliMeter(value);
					currentSteeringEnvParameter.Audience[ID].x_vec = end_x_pos - currentSteeringEnvParameter.Audience[ID].x_pos;
					BeginRaisePropertyChanged(() => EndX);
					Parent.IsEditedForSteering = true;
					MainControlProcessor.GetInstance()?.SteeringProcessorInterface?.NotifySimulationChanged(Parent.ID);
				}
			}
		}

		public double EndY
		{
			get
			{
				if ((object)Parent == null)
				{
					return 0.0;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter == null)
				{
					return 0.0;
				}
				if (ID < 0 || ID >= 2)
				{
					return 0.0;
				}
				return UtilityProcessor.ConvertMilliMeter2SteeringDispValue(currentSteeringEnvParameter.Audience[ID].y_pos + currentSteeringEnvParameter.Audience[ID].y_vec);
			}
			set
			{
				if ((object)Parent == null)
				{
					return;
				}
				SteeringEnvParameter currentSteeringEnvParameter = Parent.GetCurrentSteeringEnvParameter();
				if (currentSteeringEnvParameter != null && ID >= 0 && ID < 2)
				{
					long end_y_pos = UtilityProcessor.ConvertSteering2MilliMeter(value);
					currentSteeringEnvParameter.Audience[ID].y_vec = end_y_pos - currentSteeringEnvParameter.Audience[ID].y_pos;
					BeginRaisePropertyChanged(() => EndY);
					Parent.IsEditedForSteering = true;
					MainControlProcessor.GetInstance()?.SteeringProcessorInterface?.NotifySimulationChanged(Parent.ID);
				}
			}
		}

		/// <summary>
		/// Holds only the parent and slot number; every property reads through to the parent's
		/// current steering parameters on each access, so no values are cached here.
		/// </summary>
		internal SteeringAudienceEntity(StackEntity parent, uint id)
		{
			Parent = parent;
			ID = id;
		}
	}

	/// <summary>
	/// Wraps a single entry of the security preset array; _index is zero-based and selects the
	/// slot.
	/// </summary>
	[Serializable]
	public sealed class SecurityPresetEntity : NotificationEntityBase
	{
		private readonly int _index;

		public ushort ID { get; set; }

		/// <summary>
		/// The getter is private, so outside code can only choose the source; reads and writes go
		/// through GetSecurityConfigure.
		/// </summary>
		public WorkMemorySecurityConfigure WorkMemoryOrigin { private get; set; }

		/// <summary>
		/// One-based number for display: index 0 is preset 1.
		/// </summary>
		public int PresetNo => _index + 1;

		public SecurityLevel Level
		{
			get
			{
				SecurityConfigure securityConfigure = GetSecurityConfigure();
				// The stored ushort is cast straight to SecurityLevel, so any value in the array
				// comes back as a level without a range check.
				return (SecurityLevel)securityConfigure._storepreset[_index];
			}
			set
			{
				SecurityConfigure securityConfigure = GetSecurityConfigure();
				securityConfigure._storepreset[_index] = (ushort)value;
			}
		}

		public SecurityPresetEntity(int index)
		{
			_index = index;
		}

		private SecurityConfigure GetSecurityConfigure()
		{
			// With no work-memory copy attached, reads and writes go straight to the project's
			// live security configuration.
			if (WorkMemoryOrigin == null)
			{
				return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SecurityManager.SecurityConfigure;
			}
			return WorkMemoryOrigin.Configure;
		}
	}

	/// <summary>
	/// Maps one input channel, numbered by Attribute1, to its two matrix outputs. Each flag is read
	/// from and written to the route mixer's matrix table.
	/// </summary>
	[Serializable]
	public sealed class MixerMatrixEntity : ControlEntityBase
	{
		public class Constant
		{
			public const bool IS_ENABLE_DEFAULT = false;

			public const int MATRIX_OUT_CH_1 = 1;

			public const int MATRIX_OUT_CH_2 = 2;
		}

		/// <summary>
		/// Each property has its own lock object, so reads and writes of different properties don't
		/// block one another.
		/// </summary>
		private readonly object _syncInputChannel = new object();

		private readonly object _syncIsOutput1Enabled = new object();

		private readonly object _syncIsOutput2Enabled = new object();

		private InputChannelType _inputChannelType;

		public ushort ID { get; set; }

		public InputChannelType InputChannel
		{
			get
			{
				lock (_syncInputChannel)
				{
					return _inputChannelType;
				}
			}
			set
			{
				lock (_syncInputChannel)
				{
					_inputChannelType = value;
				}
				// The change notification is raised after the lock is released.
				BeginRaisePropertyChanged(() => InputChannel);
			}
		}

		public bool IsOutput1Enabled
		{
			get
			{
				lock (_syncIsOutput1Enabled)
				{
					MixerMatrixConfigure mixerMatrixConfigure = GetMixerMatrixConfigure();
					if (mixerMatrixConfigure == null)
					{
						return false;
					}
					// Attribute1 holds the one-based input channel number; the configure
					// translates channel numbers into table indices and returns -1 when it has no
					// such channel.
					int inChIndex = mixerMatrixConfigure.GetInChIndex(base.Attribute1);
					int outChIndex = mixerMatrixConfigure.GetOutChIndex(Constant.MATRIX_OUT_CH_1);
					if (inChIndex == -1 || outChIndex == -1)
					{
						return false;
					}
					// A route counts as enabled only when its _use flag is exactly 1.
					return mixerMatrixConfigure.Param[inChIndex, outChIndex]._use == 1;
				}
			}
			set
			{
				lock (_syncIsOutput1Enabled)
				{
					MixerMatrixConfigure mixerMatrixConfigure = GetMixerMatrixConfigure();
					if (mixerMatrixConfigure == null)
					{
						return;
					}
					int inChIndex = mixerMatrixConfigure.GetInChIndex(base.Attribute1);
					int outChIndex = mixerMatrixConfigure.GetOutChIndex(Constant.MATRIX_OUT_CH_1);
					if (inChIndex == -1 || outChIndex == -1)
					{
						return;
					}
					// Only the table write happens inside the lock; the request to the main
					// processor, the notification and the project's preset-edited flag follow
					// after it is released.
					mixerMatrixConfigure.Param[inChIndex, outChIndex]._use = (value ? ((byte)1) : ((byte)0));
				}
				// The request carries this entity, the input channel number and output channel 1,
				// so the main processor knows which cell changed.
				MainControlProcessor.GetInstance()?.Interface?.RequestByMixerMatrix(this, base.Attribute1, Constant.MATRIX_OUT_CH_1);
				BeginRaisePropertyChanged(() => IsOutput1Enabled);
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			}
		}

		public bool IsOutput2Enabled
		{
			get
			{
				lock (_syncIsOutput2Enabled)
				{
					MixerMatrixConfigure mixerMatrixConfigure = GetMixerMatrixConfigure();
					if (mixerMatrixConfigure == null)
					{
						return false;
					}
					int inChIndex = mixerMatrixConfigure.GetInChIndex(base.Attribute1);
					int outChIndex = mixerMatrixConfigure.GetOutChIndex(Constant.MATRIX_OUT_CH_2);
					if (inChIndex == -1 || outChIndex == -1)
					{
						return false;
					}
					return mixerMatrixConfigure.Param[inChIndex, outChIndex]._use == 1;
				}
			}
			set
			{
				lock (_syncIsOutput2Enabled)
				{
					MixerMatrixConfigure mixerMatrixConfigure = GetMixerMatrixConfigure();
					if (mixerMatrixConfigure == null)
					{
						return;
					}
					int inChIndex = mixerMatrixConfigure.GetInChIndex(base.Attribute1);
					int outChIndex = mixerMatrixConfigure.GetOutChIndex(Constant.MATRIX_OUT_CH_2);
					if (inChIndex == -1 || outChIndex == -1)
					{
						return;
					}
					// Same as output 1, using output channel 2 for the index lookup and the
					// request.
					mixerMatrixConfigure.Param[inChIndex, outChIndex]._use = (value ? ((byte)1) : ((byte)0));
				}
				MainControlProcessor.GetInstance()?.Interface?.RequestByMixerMatrix(this, base.Attribute1, Constant.MATRIX_OUT_CH_2);
				BeginRaisePropertyChanged(() => IsOutput2Enabled);
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			}
		}

		/// <summary>
		/// Builds an entity with no stack or speaker and only an ID; Attribute1 is not set here.
		/// </summary>
		internal MixerMatrixEntity(ushort id, InputChannelType inputChannelType)
			: base(null, null, ControlType.Matrix, 0)
		{
			ID = id;
			InputChannel = inputChannelType;
		}

		internal MixerMatrixEntity(StackEntity stack, SpeakerEntity speaker, int index, InputChannelType inputChannelType)
			: base(stack, speaker, ControlType.Matrix, index)
		{
			InputChannel = inputChannelType;
			// Input channels are numbered from 1, so index 0 becomes channel 1 and index 3 becomes
			// channel 4.
			base.Attribute1 = (byte)(index + 1);
		}

		private MixerMatrixConfigure GetMixerMatrixConfigure()
		{
			// The matrix table hangs off the route mixer configuration from the base class; if
			// that is missing, every property falls back to false or a no-op.
			RouteMixerConfigure routeMixerConfigure = GetRouteMixerConfigure();
			if ((object)routeMixerConfigure == null)
			{
				return null;
			}
			return routeMixerConfigure.MixerMatrixConfigure;
		}

		/// <summary>
		/// Resets the whole matrix table, not just this channel's row. It then raises change
		/// notifications for all properties and marks the project's preset as edited; it does
		/// nothing when there is no table.
		/// </summary>
		public void SetDefault()
		{
			MixerMatrixConfigure mixerMatrixConfigure = GetMixerMatrixConfigure();
			if ((object)mixerMatrixConfigure != null)
			{
				mixerMatrixConfigure.SetDefault();
				BeginRaiseAllPropertyChanged();
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			}
		}

		/// <summary>
		/// Returns false, changing nothing, when the source is null or there is no target table.
		/// Otherwise it copies into the existing table and notifies as SetDefault does.
		/// </summary>
		public bool Copy(MixerMatrixConfigure config)
		{
			if (config == null)
			{
				return false;
			}
			MixerMatrixConfigure mixerMatrixConfigure = GetMixerMatrixConfigure();
			if ((object)mixerMatrixConfigure == null)
			{
				return false;
			}
			mixerMatrixConfigure.Copy(config);
			BeginRaiseAllPropertyChanged();
			MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			return true;
		}
	}
}
namespace MELDARIA.ALControlLib.Entities
{
	/// <summary>
	/// Keeps impediment filter entities in a list whose changes are guarded by _syncRoot.
	/// Collection wraps that same list, so it shows additions and removals without being rebuilt.
	/// </summary>
	public sealed class ImpedimentFilterEntityManager
	{
		private readonly object _syncRoot = new object();

		private readonly System.Collections.Generic.List<ImpedimentFilterEntity> _impedimentFilterEntities;

		public ReadOnlyCollection<ImpedimentFilterEntity> Collection { get; private set; }

		public WorkMemoryImpedimentConfigure Origin { get; set; }

		public ImpedimentFilterEntityManager()
		{
			Origin = null;
			_impedimentFilterEntities = new System.Collections.Generic.List<ImpedimentFilterEntity>();
			Collection = new ReadOnlyCollection<ImpedimentFilterEntity>(_impedimentFilterEntities);
		}

		public void Clear()
		{
			lock (_syncRoot)
			{
				ClearCollection();
			}
		}

		/// <summary>
		/// Rejects only null; the same entity or ID can be added more than once.
		/// </summary>
		public bool Add(ImpedimentFilterEntity entity)
		{
			if (entity == null)
			{
				return false;
			}
			lock (_syncRoot)
			{
				_impedimentFilterEntities.Add(entity);
			}
			return true;
		}

		/// <summary>
		/// Returns true for any non-null entity, even when it was not in the list.
		/// </summary>
		public bool Remove(ImpedimentFilterEntity entity)
		{
			if (entity == null)
			{
				return false;
			}
			lock (_syncRoot)
			{
				_impedimentFilterEntities.Remove(entity);
			}
			return true;
		}

		/// <summary>
		/// Removes only the first entry with a matching ID and stops; true means an entry was
		/// removed.
		/// </summary>
		public bool Remove(ushort id)
		{
			lock (_syncRoot)
			{
				int count = _impedimentFilterEntities.Count;
				for (int i = 0; i < count; i++)
				{
					ImpedimentFilterEntity impedimentFilterEntity = _impedimentFilterEntities[i];
					if (impedimentFilterEntity != null && impedimentFilterEntity.ID == id)
					{
						_impedimentFilterEntities.RemoveAt(i);
						return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Returns the first entry whose ID matches, or null when none does or the list is empty.
		/// </summary>
		public ImpedimentFilterEntity Find(ushort id)
		{
			lock (_syncRoot)
			{
				int count = _impedimentFilterEntities.Count;
				ImpedimentFilterEntity result = null;
				for (int i = 0; i < count; i++)
				{
					ImpedimentFilterEntity item = _impedimentFilterEntities[i];
					if (item != null && item.ID == id)
					{
						result = item;
						break;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Callers must hold _syncRoot; Clear is the only caller and takes the lock first.
		/// </summary>
		private void ClearCollection()
		{
			_impedimentFilterEntities.Clear();
		}
	}
}
