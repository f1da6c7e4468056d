/*
 * Drives the content area: it keeps the layout, height and stretch flag in step with Config and
 * swaps the views shown in the inner region. OnLoaded looks up the inner region by name, and every
 * handler that loads or clears views depends on that lookup having succeeded. Box button
 * selections and the beam steering event map to view names, which LoadViews navigates to.
 * Navigation is bracketed by unloaded and loaded commands on each view's view model. Project
 * unload empties the region.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Configuration;
using MELDARIA.ALControl.Infrastructure.Events;
using MELDARIA.ALControl.Infrastructure.Events.Payloads;
using MELDARIA.ALControl.Infrastructure.Livet;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControl.Infrastructure.ViewModels;
using MELDARIA.ALControl.ModuleContent.Views;
using MELDARIA.ALControl.ModuleContent.Views.Controls;
using MELDARIA.DynamicsCtrl.Logic;
using MELDARIA.WpfLib.Linq;
using Extensions = MELDARIA.WpfLib.Linq.Extensions;

namespace MELDARIA.ALControl.ModuleContent.ViewModels
{
	internal sealed class ContentViewModel : ViewModelBase
	{
		/// <summary>
		/// Starting height until the user resizes or a change to the docking layout copies
		/// Config.DockingHeight in.
		/// </summary>
		private double _height = 350;
		private IRegion _contentInnerRegion;

		/// <summary>
		/// Read once from Config at construction; after that it follows
		/// ContentViewLayoutChangeEvent.
		/// </summary>
		private ContentViewLayout _layout = Config.ContentViewLayout;
		private bool _canContentViewStretch;


		internal ContentViewModel()
		{
		}


		#region public methods
		public ContentViewLayout Layout
		{
			get { return _layout; }
			set
			{
				if (_layout == value) { return; }

				_layout = value;
				RaisePropertyChanged(() => Layout);
			}
		}

		public double Height
		{
			get { return _height; }

			set
			{
				if (_height.Equals(value)) { return; }

				_height = value;
				// This tests Config's layout, not _layout. When the layout is floating the new
				// height is kept here but not saved, so the stored docking height survives a
				// floating resize.
				if (Config.ContentViewLayout != ContentViewLayout.Floating)
				{
					Config.DockingHeight = value;
				}
				RaisePropertyChanged(() => Height);
			}
		}

		public bool CanContentViewStretch
		{
			get { return _canContentViewStretch; }

			set
			{
				if (_canContentViewStretch == value) { return; }

				_canContentViewStretch = value;
				// Write-through: the setter and Config stay equal, and OnContentViewLayoutChange
				// writes the same value back unchanged.
				Config.CanContentViewStretch = value;

				RaisePropertyChanged(() => CanContentViewStretch);
			}
		}

		public void OnDockingButtonClick()
		{
			// Only Config is toggled here; Layout and Height update later in
			// OnContentViewLayoutChange.
			Config.IsContentViewFloating = !Config.IsContentViewFloating;
		}
		#endregion


		#region protected overrides
		protected override void OnLoaded()
		{
			base.OnLoaded();

			// The region is resolved once. If it is not registered on the first load, a later
			// OnLoaded tries again, and until then the handlers get a null region and do nothing.
			if (_contentInnerRegion == null
				&& RegionManager.Regions.ContainsRegionWithName(Resources.RegionContentInner))
			{
				_contentInnerRegion = RegionManager.Regions[Resources.RegionContentInner];
			}
		}

		protected override void SubscribeEvents()
		{
			base.SubscribeEvents();

			GetEvent<ContentViewLayoutChangeEvent>().Subscribe(OnContentViewLayoutChange);
			GetEvent<ProjectUnloadEvent>().Subscribe(OnProjectUnload);
			GetEvent<BoxButtonSelectedEvent>().Subscribe(OnBoxButtonSelected);
			GetEvent<BeamSteeringLoadedEvent>().Subscribe(OnBeamSteeringLoaded);
		}

		protected override void UnsubscribeEvents()
		{
			base.UnsubscribeEvents();

			GetEvent<ContentViewLayoutChangeEvent>().Unsubscribe(OnContentViewLayoutChange);
			GetEvent<ProjectUnloadEvent>().Unsubscribe(OnProjectUnload);
			GetEvent<BoxButtonSelectedEvent>().Unsubscribe(OnBoxButtonSelected);
			GetEvent<BeamSteeringLoadedEvent>().Unsubscribe(OnBeamSteeringLoaded);
		}
		#endregion


		#region event handlers
		private void OnContentViewLayoutChange(object payload)
		{
			Layout = Config.ContentViewLayout;
			CanContentViewStretch = Config.CanContentViewStretch;

			// Only docking restores the saved height; the Height setter then writes that same
			// value back to Config.DockingHeight.
			if (Config.ContentViewLayout == ContentViewLayout.Docking)
			{
				Height = Config.DockingHeight;
			}
		}

		private void OnProjectUnload(object payload)
		{
			if (_contentInnerRegion != null)
			{
				// Runs while the views are still in the region, because ExecuteViewCommands reads
				// region.Views and would find nothing after the clear.
				ExecuteViewCommands(_contentInnerRegion, false);
				Extensions.Clear(_contentInnerRegion);
			}
		}

		private void OnBoxButtonSelected(BoxButtonType type)
		{
			// Box types that are not listed leave the region untouched. Types that map to several
			// views, such as Comp, BandComp and Gate, load all of them together.
			switch (type)
			{
				case BoxButtonType.InputSelector:
					LoadViews(_contentInnerRegion, typeof(InputSelectorView).Name);

					break;

				case BoxButtonType.InputMeter:
					LoadViews(_contentInnerRegion, typeof(InputMeterView).Name);

					break;

				case BoxButtonType.Mute:
					LoadViews(_contentInnerRegion, typeof(MuteView).Name);

					break;

				case BoxButtonType.Gain:
					LoadViews(_contentInnerRegion, typeof(GainView).Name);

					break;

				case BoxButtonType.LpfHpf:
					LoadViews(_contentInnerRegion, typeof(LpfHpfView).Name);

					break;

				case BoxButtonType.Xover:
					LoadViews(_contentInnerRegion, typeof(XoverView).Name);

					break;

				case BoxButtonType.EQ:
					LoadViews(_contentInnerRegion, typeof(EQView).Name);

					break;

				case BoxButtonType.Comp:
					LoadViews(_contentInnerRegion, typeof(CompView).Name, typeof(CompAllView).Name);

					break;

				case BoxButtonType.BandComp:
					LoadViews(_contentInnerRegion,
						typeof(BandCompLowFrequencyView).Name,
						typeof(BandCompHighFrequencyView).Name,
						typeof(BandCompAllView).Name);

					break;

				case BoxButtonType.OutputMeter:
					LoadViews(_contentInnerRegion, typeof(OutputMeterView).Name);

					break;

				case BoxButtonType.Delay:
					LoadViews(_contentInnerRegion, typeof(DelayView).Name);

					break;

				case BoxButtonType.Rms:
					LoadViews(_contentInnerRegion, typeof(RmsView).Name);

					break;

				case BoxButtonType.Gate:
					LoadViews(_contentInnerRegion, typeof(GateView).Name, typeof(GateAllView).Name, typeof(DuckerView).Name);

					break;

				case BoxButtonType.Fader:
					LoadViews(_contentInnerRegion, typeof(FaderView).Name);

					break;

				case BoxButtonType.MixOutFader:
					LoadViews(_contentInnerRegion, typeof(MixOutFaderView).Name);

					break;

				case BoxButtonType.MixOutMeter:
					LoadViews(_contentInnerRegion, typeof(MixOutMeterView).Name);

					break;

				case BoxButtonType.MixerMatrix:
					LoadViews(_contentInnerRegion, typeof(MixerMatrixView).Name);

					break;
			}
		}

		private void OnBeamSteeringLoaded(object payload)
		{
			LoadViews(_contentInnerRegion,
				typeof (BeamSteeringSimulationView).Name,
				typeof (BeamSteeringSplGraphView).Name);
		}
		#endregion

		private void LoadViews(IRegion region, params string[] targets)
		{
			// No region yet, or nothing usable to show, returns before any view is unloaded.
			if (region == null
				|| targets == null || targets.Length == 0
				|| targets.All(target => string.IsNullOrWhiteSpace(target)))
			{
				return;
			}

			// The region is cleared only when none of the targets are already present. For
			// example, Gate selected while GateView, GateAllView and DuckerView are shown keeps
			// them; Mute selected then empties the region and loads MuteView alone.
			var clear = target_views_exist(region, targets) == false;
			object activeView = null;

			// Kept or dropped, the views are unloaded first and loaded after navigating, so the same
			// instance MEF hands back asks again for the block or stack picked now.
			ExecuteViewCommands(region, false);

			// The active view is captured before navigating, because navigation activates the
			// requested view; this lets the previously selected tab be restored.
			if (clear)	{ region.Clear(); }
			else		{ activeView = region.ActiveViews.FirstOrDefault(); }


			region.RequestNavigate(targets);
			// Loaded commands run for every view now in the region, both kept and newly created.
			ExecuteViewCommands(region, true);

			// A fresh set shows its first view; a kept set returns to the view that was active
			// before.
			if (clear)					{ region.ActivateFirst(); }
			else if (activeView != null){ region.Activate(activeView); }
		}

		/// <summary>
		/// Runs on each view's view model the command its Unloaded or Loaded runs
		/// (ViewUnloadedCommand / ViewLoadedCommand), which a region's Clear and Remove never call.
		/// </summary>
		private static void ExecuteViewCommands(IRegion region, bool loaded)
		{
			// The list is a snapshot. Views that are not FrameworkElements, or whose DataContext
			// is not a ViewModelBase, are skipped.
			var viewModels = region.Views.OfType<FrameworkElement>().Select(v => v.DataContext).OfType<ViewModelBase>().ToList();
			foreach (var viewModel in viewModels)
			{
				if (loaded)	{ viewModel.ViewLoadedCommand.Execute(); }
				else		{ viewModel.ViewUnloadedCommand.Execute(); }
			}
		}

		/// <summary>
		/// Matches on the simple type name, the same form the callers pass from typeof(...).Name. A
		/// match on any one target is enough, so one surviving view of a group keeps the whole
		/// group without clearing.
		/// </summary>
		private static bool target_views_exist(IRegion region, params string[] targets)
		{
			return region.Views.Any(v => v != null && targets.Any(target => v.GetType().Name.Equals(target)));
		}
	}
}
