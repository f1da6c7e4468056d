/*
 * Tab view model for the mix-out meters. Loading publishes a request, and the response event
 * supplies the LevelStatus array the meters bind to. A connection change tells each level to
 * re-notify its online state. Navigation runs the loaded and unloaded commands, so a revisited
 * page requests its levels again.
 */
using System.ComponentModel.Composition;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Model;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.ModuleContent.Views.Controls;
using MELDARIA.MeterPanel;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
	internal sealed class MixOutMeterViewModel : ViewModelBase, ITabViewModel
	{
		/// <summary>
		/// Null until the first non-empty response arrives; OnConnectionChanged depends on that.
		/// </summary>
		private LevelStatus[] _levelStatuses;

		public string TabHeader { get { return UIResources.TabHeaderMixOutMeter; } }
		public LevelStatus[] LevelStatuses
		{
			get { return _levelStatuses; }

			private set
			{
				// Array reference comparison. Each response builds a new array, so every accepted
				// response raises a notification even when its contents are equal.
				if (_levelStatuses == value) { return; }

				_levelStatuses = value;
				RaisePropertyChanged(() => LevelStatuses);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MixOutMeterViewModel"/> class.
		/// </summary>
		internal MixOutMeterViewModel() { }

		#region protected overrides
		public override void OnNavigatedFrom(Microsoft.Practices.Prism.Regions.NavigationContext navigationContext)
		{
			base.OnNavigatedFrom(navigationContext);

			ViewUnloadedCommand.Execute();
		}

		public override void OnNavigatedTo(Microsoft.Practices.Prism.Regions.NavigationContext navigationContext)
		{
			base.OnNavigatedTo(navigationContext);

			ViewLoadedCommand.Execute();
		}

		protected override void OnLoaded()
		{
			base.OnLoaded();

			var param = new RequestPayload(RequestViewType.MixOutMeterView);
			GetEvent<RequestEvent>().Publish(param);
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();

			GetEvent<MixOutMeterViewResponseEvent>().Subscribe(OnMixOutMeterViewResponse);
			GetEvent<ConnectionChangedEvent>().Subscribe(OnConnectionChanged);
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			GetEvent<MixOutMeterViewResponseEvent>().Unsubscribe(OnMixOutMeterViewResponse);
			GetEvent<ConnectionChangedEvent>().Unsubscribe(OnConnectionChanged);
		}
		#endregion

		#region event handlers
		private void OnMixOutMeterViewResponse(BoxButtonSelectedPayload<LevelStatus> payload)
		{
			var bounds = payload.BoundObjects;
			// An empty or missing set keeps the previous meters rather than clearing them.
			if (bounds == null || bounds.Count == 0) { return; }

			// Copies into a fresh array, so later changes to payload.BoundObjects do not alter
			// what is bound.
			var levels = bounds.ToArray();
			LevelStatuses = levels;
		}

		private void OnConnectionChanged(bool isOnline)
		{
			// Before any response there is nothing to refresh.
			if (LevelStatuses == null) { return; }

			// Null entries in the array are skipped, and each remaining level refreshes itself
			// whatever the value of isOnline.
			foreach (var level in LevelStatuses.Where(level => level != null))
			{
				level.NotifyOnlineStatus();
			}
		}
		#endregion
	}
}
