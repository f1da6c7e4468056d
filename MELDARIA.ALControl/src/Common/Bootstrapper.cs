/*
 * Prism MEF bootstrapper that builds the MEF catalog from this assembly and every assembly in the
 * working directory. It resolves the exported Shell as the main window and shows it, and maps
 * TabControl to the exported TabRegionAdapter so tab controls can host regions. Prism calls these
 * overrides itself and configures the catalog and region mappings before it creates the shell.
 */
using Microsoft.Practices.Prism.MefExtensions;
using System.Reflection;
using System.Windows;
using MELDARIA.ALControl.Infrastructure.Prism.Regions;
using MELDARIA.ALControl.Views;

namespace MELDARIA.ALControl.Common
{
	/// <summary>
	/// 基本
	/// </summary>
	internal sealed class Bootstrapper : MefBootstrapper
	{
		/// <summary>
		/// シェルを作成します
		/// </summary>
		/// <returns>シェル</returns>
		protected sealed override DependencyObject CreateShell()
		{
			return Container.GetExportedValue<Shell>();
		}

		/// <summary>
		///  主ウィンドウ初期化メソッド
		/// </summary>
		protected sealed override void InitializeShell()
		{
			base.InitializeShell();

			Application.Current.MainWindow = (Shell)Shell;
			Application.Current.MainWindow.Show();   // シェルを表示
		}

		protected sealed override void ConfigureAggregateCatalog()
		{
			base.ConfigureAggregateCatalog();

			Assembly assembly = Assembly.GetExecutingAssembly();
			var catalog = new System.ComponentModel.Composition.Hosting.AssemblyCatalog(assembly);
			AggregateCatalog.Catalogs.Add(catalog);

			// "." is the process working directory, so any assemblies placed there are composed as
			// well.
			var directoryCatalog = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(".");
			AggregateCatalog.Catalogs.Add(directoryCatalog);
		}

		protected sealed override Microsoft.Practices.Prism.Regions.RegionAdapterMappings ConfigureRegionAdapterMappings()
		{
			var mappings = base.ConfigureRegionAdapterMappings();
			var adapter = Container.GetExportedValue<TabRegionAdapter>();
			mappings.RegisterMapping(typeof(System.Windows.Controls.TabControl), adapter);
			return mappings;
		}
	}
}
