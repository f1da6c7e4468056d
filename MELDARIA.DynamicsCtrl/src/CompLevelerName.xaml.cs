/*
 * Name label for a compressor/leveler object whose TypeNo dependency property is bound to the
 * object's TypeNo, so the XAML can react to the type, while ActiveObject and DataContext expose
 * the object itself.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

using MELDARIA.WPFHelper;
using MELDARIA.DynamicsCtrl.Logic;

namespace MELDARIA.DynamicsCtrl
{
	public partial class CompLevelerName : UserControl
	{
		/// <summary>
		/// Assigned in the static constructor; if registration fails there, the error is only
		/// logged and the field stays null.
		/// </summary>
		public static readonly DependencyProperty TypeNoProperty = null;

		public MELDARIA.DynamicsCtrl.Logic.CompLevelerObj ActiveObject { get; private set; }

		public MELDARIA.DynamicsCtrl.Logic.CompLevelerObj.CompLevelerTypeNo TypeNo
		{
			get { 
				return (MELDARIA.DynamicsCtrl.Logic.CompLevelerObj.CompLevelerTypeNo)GetValue(TypeNoProperty); 
			}
			set { 
				SetValue(TypeNoProperty, value); 
			}
		}

		public CompLevelerName()
		{
			try{
				this.InitializeComponent();
				
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
				throw ex;
			}

			
		}

		static CompLevelerName()
		{
			try{
				FrameworkPropertyMetadata obj = new FrameworkPropertyMetadata(new PropertyChangedCallback(OnTypeChanged));
				TypeNoProperty = DependencyProperty.Register("TypeNo", 
					typeof(MELDARIA.DynamicsCtrl.Logic.CompLevelerObj.CompLevelerTypeNo), typeof(CompLevelerName), obj);
			}catch(Exception ex){
				LoggingHelper.ErrorLog(ex);
			}
		}


		/// <summary>
		/// Does nothing, so a new TypeNo value is only stored in the property.
		/// </summary>
		private static void OnTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
		}

		public void BindObject(MELDARIA.DynamicsCtrl.Logic.CompLevelerObj objCompLeveler)
		{
			

			// A null object rebinds TypeNo to a null source and clears DataContext and
			// ActiveObject before returning.
			if(objCompLeveler == null){
				Binding oBinding = new Binding("TypeNo");
				oBinding.Source = null;
				this.SetBinding(TypeNoProperty, oBinding);
			
				this.DataContext = null;
				ActiveObject = null;
				
				return;
			}

			ActiveObject = objCompLeveler;
			this.DataContext = this;


			// Binding to ActiveObject's TypeNo replaces any earlier binding, so rebinding to
			// another object switches the source.
			Binding oBindingGainType = new Binding("TypeNo");
			oBindingGainType.Source = ActiveObject;
			
			this.SetBinding(TypeNoProperty, oBindingGainType);
		}

	}
}
