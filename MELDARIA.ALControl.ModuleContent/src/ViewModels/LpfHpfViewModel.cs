/*
 * Tab view model for the LpfHpf page. Loading publishes a RequestEvent for that view type, and the
 * matching response event supplies the EQ channel object the view binds to. Navigating to or away
 * from the page runs the loaded or unloaded command, so a revisited instance requests its data
 * again.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.Contracts;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Data;
using MELDARIA.ALControl.Infrastructure.Events.Data.Content;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.EQCtrl.Logic;
using MELDARIA.ALControl.ModuleContent.Models;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
	internal sealed class LpfHpfViewModel : ViewModelBase, ITabViewModel
	{

		public string TabHeader { get { return UIResources.TextLpfHpf; } }

		private EQChnlObj _eqChnlObj;
		/// <summary>
		/// Reference check: the same object set again raises nothing, while a different instance
		/// always raises.
		/// </summary>
		public EQChnlObj EQChnlObj { get { return _eqChnlObj; } private set { if(ReferenceEquals(_eqChnlObj, value)) return;_eqChnlObj = value;RaisePropertyChanged(()=> EQChnlObj);} }




		/// <summary>
		/// Initializes a new instance of the <see cref="LpfHpfViewModel"/> class.
		/// </summary>
		internal LpfHpfViewModel()
		{
		}

		#region protected overrides
		public override void OnNavigatedFrom(Microsoft.Practices.Prism.Regions.NavigationContext navigationContext)
		{
			base.OnNavigatedFrom(navigationContext);
			// Lets the base unloaded logic run when navigation leaves the page, not only when the
			// WPF Unloaded event fires.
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

			// The answer arrives asynchronously through LpfHpfViewResponseEvent, handled by
			// OnLpfHpfViewResponse.
			var request = new RequestPayload(RequestViewType.LpfHpf);
			GetEvent<RequestEvent>().Publish(request);
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();

			GetEvent<LpfHpfViewResponseEvent>().Subscribe(OnLpfHpfViewResponse);
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			GetEvent<LpfHpfViewResponseEvent>().Unsubscribe(OnLpfHpfViewResponse);
		}
		#endregion


		#region event handlers
		private void OnLpfHpfViewResponse(BoxButtonSelectedPayload<EQChnlObj> payload)
		{
			var eqChnlObj = payload.SelectedObject;
			// A response without a selected object keeps the current one instead of blanking the
			// view.
			if (eqChnlObj == null) return;

			EQChnlObj = eqChnlObj;
		}
		#endregion

	
	}
}
