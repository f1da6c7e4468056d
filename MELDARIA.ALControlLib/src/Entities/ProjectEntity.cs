/*
 * Holds the state of one open project for binding: read-only views over many internal entity
 * managers, plus flags and values read live from the MainControlProcessor singleton's project and
 * environment parameters. The managers are created once in the constructor and are never replaced;
 * code in this assembly fills them through the internal fields, while outside code sees only their
 * Collection views. Several events forward subscriptions to a pair of managers at once, so one
 * handler hears changes to both the good and the bad list. ClearProject empties the managers in
 * place so that existing bindings to the views stay valid.
 */
using System;
using System.Net;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Livet;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
	/// <summary>
	/// The two edit flags below are stored in fields and notify on change, while the steering edit
	/// state is derived from the stacks and stores nothing here.
	/// </summary>
	[Serializable]
	public sealed class ProjectEntity : NotificationEntityBase
	{
		//--------------------------------------------------------------------------------
		// 編集フラグ
		//--------------------------------------------------------------------------------
		private bool _isEditedForPreset;
		private bool _isEditedForProject;
		
		public ReadOnlyObservableCollection<LogEntity> OperationLog
		{
			get { return _logManager.Collection; }
		}

		public ReadOnlyObservableCollection<ImpedimentEntity> ImpedimentLog
		{
			get { return _impedimentManager.Collection; }
		}



		public ReadOnlyObservableCollection<CobraNetBundleEntity> OutputBundles
		{
			get { return _outputCobraBundles.Collection; }
		}

		public ReadOnlyObservableCollection<CobraNetBundleEntity> InputBundles
		{
			get { return _inputCobraBundles.Collection; }
		}

		//--------------------------------------------------------------------------------
		// プロジェクトパラメータ
		//--------------------------------------------------------------------------------
		public string ProjectFileName
		{
			get
			{
				// Returns only the bare file name of the saved project path, for example
				// "Show.prj" gives "Show".
				return Path.GetFileNameWithoutExtension(MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.ProjFilePath);
			}
		}

		public bool IsNewProject
		{
			get
			{
				// An empty project file path means the project has never been saved or loaded, so
				// it counts as new; this check expects the path to be non-null.
				if (MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.ProjFilePath.Length > 0)
					return false;

				return true;
			}
		}

		public bool IsConnectedPast
		{
			get
			{
				return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.IsLinkedAny;
			}
		}

		public bool IsEditedForSteering
		{
			get
			{
				// Flattens every stack of every stack link into one sequence and reports true if
				// any stack has an unsaved steering edit.
				IEnumerable<StackEntity> stacks = from stackLink in MainControlProcessor.GetInstance().Interface.GetStackLinkEntities()	from stack in stackLink.StackEntities select (stack);
				return stacks.Any( stack => stack.IsEditedForSteering );
			}
			set
			{
				// Writes the same value to every stack, so setting false clears all of them; no
				// property change notification is raised here.
				IEnumerable<StackEntity> stacks = from stackLink in MainControlProcessor.GetInstance().Interface.GetStackLinkEntities() from stack in stackLink.StackEntities select (stack);

				foreach( var stack in stacks )
				{
					stack.IsEditedForSteering = value;
				}
			}
		}

		public bool IsEditedForPreset
		{
			get { return _isEditedForPreset; }
			set
			{
				// The early return keeps a repeated assignment from raising a change notification.
				if (value == _isEditedForPreset)
					return;

				_isEditedForPreset = value;
				RaisePropertyChanged(() => IsEditedForPreset);
			}
		}

		public bool IsEditedForProject
		{
			get { return _isEditedForProject; }
			set
			{
				if (value == _isEditedForProject)
					return;

				_isEditedForProject = value;
				RaisePropertyChanged(() => IsEditedForProject);
			}
		}

		public bool IsAuthrityPasswordSet
		{
			get
			{
				// A null password also counts as not set, because password_length returns 0 in
				// that case.
				if( MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SecurityManager.SecurityAdminInformation.password_length > 0 )
					return true;

				return false;
			}
		}

		//--------------------------------------------------------------------------------
		// 環境パラメータ
		//--------------------------------------------------------------------------------
		public ReadOnlyCollection<IPAddress> PcIpList
		{
			get { return MainControlProcessor.GetInstance().EnvParameterInterface.NetworkEnvParameter.Collection; }
		}

		public ReadOnlyObservableCollection<MachineEntity> GoodIps
		{
			get { return _goodIps.Collection; }
		}

		public ReadOnlyObservableCollection<MachineEntity> BadIps
		{
			get { return _badIps.Collection; }
		}

		public ReadOnlyObservableCollection<ConnectionEntity> CheckingConnectionList
		{
			get { return _checkingConnections.Collection; }
		}

		public ReadOnlyObservableCollection<MachineEntity> GoodFirmwares
		{
			get { return _goodFirmwares.Collection; }
		}

		public ReadOnlyObservableCollection<MachineEntity> BadFirmwares
		{
			get { return _badFirmwares.Collection; }
		}

		public ReadOnlyObservableCollection<MachineEntity> GoodUnitIds
		{
			get { return _goodUnitIds.Collection; }
		}

		public ReadOnlyObservableCollection<MachineEntity> BadUnitIds
		{
			get { return _badUnitIds.Collection; }
		}

		public ReadOnlyObservableCollection<CommunicationUnitEntity> CommunicationUnitStateList
		{
			get { return _checkSyncUnits.Collection; }
		}

		public ReadOnlyObservableCollection<ConnectionEntity> ReceiveBulkList
		{
			get { return _bulkUnits.Collection; }
		}

		public ReadOnlyCollection<UnitNameEntity> UnitNames
		{
			get { return _unitNames.Collection; }
		}

		public bool IsExistPcNic
		{
			get
			{
				// True when at least one PC network interface address is known.
				if (MainControlProcessor.GetInstance().EnvParameterInterface.NetworkEnvParameter.Collection.Count > 0)
					return true;

				return false;
			}
		}

		public ReadOnlyCollection<CobraNetInputEntity> CobraNetInputEntities
		{
			get { return _cobraInputManager.Collection; }
		}

		public bool IsMuteAll
		{
			get
			{
				// With no default stack link the project reads as not muted, and a link with even
				// one muted stack reads as muted.
				if (DefaultStackLink == null)
					return false;

				return DefaultStackLink.StackEntities.Any( stack => stack.IsMuteAll );
			}

			set
			{
				if (DefaultStackLink == null)
					return;

				// The stacks are updated before the notification and the request are issued, so
				// both see the new mute state; both also fire when the value did not change, and
				// they are skipped only when DefaultStackLink is null.
				DefaultStackLink.SetMuteAll(value);

				BeginRaisePropertyChanged(() => IsMuteAll);
				MainControlProcessor.GetInstance().Interface.RequestByMuteAll();
			}
		}

		public CobraNetBitLengthKind CobraNetBitLength
		{
			get
			{
				return MainControlProcessor.GetInstance().Interface.GetCobraNetBitLength();
			}
		}

		public CobraNetLatencyKind CobraNetLatency
		{
			get
			{
				return MainControlProcessor.GetInstance().Interface.GetCobraNetLatency();
			}
		}

		/// <summary>
		/// Null from construction until assigned, which the mute members handle by doing nothing.
		/// </summary>
		public StackLinkEntity DefaultStackLink
		{
			get;
			set;
		} 


		//--------------------------------------------------------------------------------
		internal readonly CobraNetBundleEntityManager _outputCobraBundles;
		/// <summary>
		/// Internal, so code in this assembly can change these managers directly, while outside
		/// callers get only the read-only views above.
		/// </summary>
		internal readonly CobraNetBundleEntityManager _inputCobraBundles;

		internal readonly MachineEntityManager _goodIps;
		internal readonly MachineEntityManager _badIps;
		internal readonly ConnectionEntityManager _checkingConnections;
		internal readonly MachineEntityManager _goodFirmwares;
		internal readonly MachineEntityManager _badFirmwares;
		internal readonly MachineEntityManager _goodUnitIds;
		internal readonly MachineEntityManager _badUnitIds;
		internal readonly CommunicationUnitEntityManager _checkSyncUnits;
		internal readonly ReceiveBulkEntityManager _bulkUnits;
		internal readonly UnitNameEntityManager _unitNames;
		internal readonly LogEntityManager _logManager;
		internal readonly ImpedimentEntityManager _impedimentManager;
		internal readonly CobraNetInputEntityManager _cobraInputManager;

		//--------------------------------------------------------------------------------
		public event System.Collections.Specialized.NotifyCollectionChangedEventHandler IpsChanged
		{
			// The same handler is attached to both the good and the bad list, so it fires for
			// either; removing it with the same delegate detaches it from both.
			add
			{
				_goodIps.CollectionChanged += value;
				_badIps.CollectionChanged += value;
			}
			remove
			{
				_goodIps.CollectionChanged -= value;
				_badIps.CollectionChanged -= value;
			}
		}

		//--------------------------------------------------------------------------------
		public event System.Collections.Specialized.NotifyCollectionChangedEventHandler FirmwaresChanged
		{
			add
			{
				_goodFirmwares.CollectionChanged += value;
				_badFirmwares.CollectionChanged += value;
			}
			remove
			{
				_goodFirmwares.CollectionChanged -= value;
				_badFirmwares.CollectionChanged -= value;
			}
		}

		//--------------------------------------------------------------------------------
		public event System.Collections.Specialized.NotifyCollectionChangedEventHandler UnitIdsChanged
		{
			add
			{
				_goodUnitIds.CollectionChanged += value;
				_badUnitIds.CollectionChanged += value;
			}
			remove
			{
				_goodUnitIds.CollectionChanged -= value;
				_badUnitIds.CollectionChanged -= value;
			}
		}

		//--------------------------------------------------------------------------------
		public event System.Collections.Specialized.NotifyCollectionChangedEventHandler BulkUnitChanged
		{
			add
			{
				_bulkUnits.CollectionChanged += value;
			}
			remove
			{
				_bulkUnits.CollectionChanged -= value;
			}
		}

		//--------------------------------------------------------------------------------
		public event System.Collections.Specialized.NotifyCollectionChangedEventHandler OperationLogChanged
		{
			add
			{
				_logManager.CollectionChanged += value;
			}
			remove
			{
				_logManager.CollectionChanged -= value;
			}
		}

		public event System.Collections.Specialized.NotifyCollectionChangedEventHandler ImpedimentLogChanged
		{
			add
			{
				_impedimentManager.CollectionChanged += value;
			}
			remove
			{
				_impedimentManager.CollectionChanged -= value;
			}
		}

		//-------------------------------------------------------------------- コンス/デス
		public ProjectEntity()
		{
			// コブラネットバンドル初期化
			_outputCobraBundles = new CobraNetBundleEntityManager();
			_inputCobraBundles = new CobraNetBundleEntityManager();
			// Exactly eight input bundles, indexed 0 to 7, exist from the start, while the output
			// manager begins empty.
			for( int i = 0; i < 8; i++ )
			{
				CobraNetBundleEntity bundle = new CobraNetBundleEntity(i, CobraNetBundleType.Input );
				_inputCobraBundles.Add( bundle );
			}
			// Each bundle manager is given a reference to the other, in both directions.
			_outputCobraBundles.OtherManager = _inputCobraBundles;
			_inputCobraBundles.OtherManager = _outputCobraBundles;


			_goodIps = new MachineEntityManager();
			_badIps = new MachineEntityManager();
			_checkingConnections = new ConnectionEntityManager();
			_goodFirmwares = new MachineEntityManager();
			_badFirmwares = new MachineEntityManager();

			_goodUnitIds = new MachineEntityManager();
			_badUnitIds = new MachineEntityManager();
			_checkSyncUnits = new CommunicationUnitEntityManager();

			_bulkUnits = new ReceiveBulkEntityManager();

			_unitNames = new UnitNameEntityManager();

			_logManager = new LogEntityManager();
			_impedimentManager = new ImpedimentEntityManager();

			_cobraInputManager = new CobraNetInputEntityManager();

			DefaultStackLink = null;

		}

		//--------------------------------------------------------------------- バンドル操作
		public void ClearProject()
		{
			// Output bundles are removed entirely, but the eight input bundles are kept and only
			// their stacks are cleared, so the inputs survive a project reset; DefaultStackLink is
			// not reset here.
			_outputCobraBundles.Clear();

			foreach( CobraNetBundleEntity entity in _inputCobraBundles.Collection )
			{
				entity.ClearStacks();
			}

			_goodIps.Clear();
			_badIps.Clear();
			_checkingConnections.Clear();
			_goodFirmwares.Clear();
			_badFirmwares.Clear();
			_goodUnitIds.Clear();
			_badUnitIds.Clear();
			_checkSyncUnits.Clear();
			_bulkUnits.Clear();
			_unitNames.Clear();
			_logManager.Clear();
			_impedimentManager.Clear();
			_cobraInputManager.Clear();
		}
	}
}
