/*
 * Exposes the input selection and input gain of one stack's routing as two enum properties. They
 * read and write the RouteInputSelectorConfigure found through the parent StackEntity on every
 * access. The getters turn the route's numeric Physical, Ch and Gain values into enum members,
 * falling back to Analog1 or Gain0 when no route exists or a number is not recognised. Each
 * setter, like SetDefault, changes the route, raises a change notification, marks the project as
 * edited for the preset, and then passes the parent stack to RequestByInputSelectorChannel.
 */
using System;

using MELDARIA.ALControlLib.Entities;
using static MELDARIA.ALControlLib.Common.Enums;
using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.Common;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
	[Serializable]
	public sealed class DspInputSelectorEntity : NotificationEntityBase
	{
		#region プロパティ

		/// <summary>
		/// 入力情報
		/// </summary>
		public InputSelectedChannelType ChannelType
		{
			get
			{
				RouteInputSelectorConfigure route = GetRouteInputSelectorConfigure();
				if( route == null ) return InputSelectedChannelType.Analog1;

				// Physical 0, 1 and 5 select the channel group. The result is a group base of 0, 2
				// or 6 plus Ch - 1, cast straight to the enum; for example, Physical 1 with Ch 3
				// gives 2 + 2 = 4.
				switch( route.Physical )
				{
					case 0 :
					{
						return (InputSelectedChannelType)(route.Ch - 1) ;
					}
					case 1 :
					{
						return (InputSelectedChannelType)(2 + (route.Ch - 1));
					}
					case 5 :
					{
						return (InputSelectedChannelType)(6 + (route.Ch - 1));
					}
				}

				// Any other Physical value reads as Analog1.
				return InputSelectedChannelType.Analog1;
			}
			set
			{
				RouteInputSelectorConfigure route = GetRouteInputSelectorConfigure();
				// With no parent or no stack information the value is dropped silently, with no
				// notification or request.
				if( route == null ) return ;

				switch( value )
				{
					case InputSelectedChannelType.Analog1 :
					{
						route.Physical = 0 ;
						route.Ch = 1;
						break;
					}
					case InputSelectedChannelType.Analog2 :
					{
						route.Physical = 0 ;
						route.Ch = 2;
						break;
					}
					case InputSelectedChannelType.CobraNet1 :
					{
						route.Physical = 1 ;
						route.Ch = 1;
						break;
					}
					case InputSelectedChannelType.CobraNet2 :
					{
						route.Physical = 1 ;
						route.Ch = 2;
						break;
					}
					case InputSelectedChannelType.CobraNet3 :
					{
						route.Physical = 1 ;
						route.Ch = 3;
						break;
					}
					case InputSelectedChannelType.CobraNet4 :
					{
						route.Physical = 1 ;
						route.Ch = 4;
						break;
					}
					case InputSelectedChannelType.MixOut1 :
					{
						route.Physical = 5 ;
						route.Ch = 1;
						break;
					}
					case InputSelectedChannelType.MixOut2 :
					{
						route.Physical = 5 ;
						route.Ch = 2;
						break;
					}
				}

				// A value not matched above leaves the route unchanged, but the notification, the
				// edited flag and the request still happen.
				this.BeginRaisePropertyChanged(()=>this.ChannelType);
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
				MainControlProcessor.GetInstance().Interface.RequestByInputSelectorChannel( Parent );
			}
		}

		/// <summary>
		/// 入力ゲイン
		/// </summary>
		public InputGain InputGain
		{
			get
			{
				RouteInputSelectorConfigure route = GetRouteInputSelectorConfigure();
				if( route == null ) return InputGain.Gain0;

				// Gain is stored as 0, 1 or 2, as the setter below writes it; any other stored
				// value reads as Gain0.
				switch( (InputGainENUM)route.Gain )
				{
					case InputGainENUM.Gain0dB :
					{
						return InputGain.Gain0;
					}
					case InputGainENUM.Gain6dB :
					{
						return InputGain.Gain6;
					}
					case InputGainENUM.Gain12dB :
					{
						return InputGain.Gain12;
					}
				}
				return InputGain.Gain0;
			}
			set
			{
				RouteInputSelectorConfigure route = GetRouteInputSelectorConfigure();
				if( route == null ) return ;

				switch( value )
				{
					case InputGain.Gain0 :
					{
						route.Gain = 0;
						break;
					}
					case InputGain.Gain6 :
					{
						route.Gain = 1;
						break;
					}
					case InputGain.Gain12 :
					{
						route.Gain = 2;
						break;
					}
				}

				this.BeginRaisePropertyChanged(()=>this.InputGain);
				MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
				MainControlProcessor.GetInstance().Interface.RequestByInputSelectorChannel( Parent );
			}
		}

		#endregion

		/// <summary>
		/// Parent may be null. In that case every getter returns its default, and the setters and
		/// SetDefault do nothing.
		/// </summary>
		private StackEntity Parent = null;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public DspInputSelectorEntity(StackEntity parent)
		{
			this.Parent = parent;
		}

		/// <summary>
		/// ルーティングの入力セレクター情報取得
		/// </summary>
		/// <returns></returns>
		private RouteInputSelectorConfigure GetRouteInputSelectorConfigure()
		{
			if( this.Parent == null ) return null ;
			StackInformation info = this.Parent.GetStackInformation();
			if( info == null ) return null;

			// The route is looked up on every access rather than kept, so it always comes from the
			// parent's current stack information.
			return info.RoutingManager.RoutingConfigure.RouteInputSelectorConfigure;
		}


		/// <summary>
		/// 設定値のデフォルト化
		/// </summary>
		public void SetDefault()
		{
			RouteInputSelectorConfigure route = GetRouteInputSelectorConfigure();
			if( route == null ) return ;
			route.SetDefault();

			// All properties are notified at once because resetting the route can change both the
			// channel and the gain.
			this.BeginRaiseAllPropertyChanged();
			MainControlProcessor.GetInstance().Interface.GetProjectEntity().IsEditedForPreset = true;
			MainControlProcessor.GetInstance().Interface.RequestByInputSelectorChannel( Parent );
		}

	}
}
