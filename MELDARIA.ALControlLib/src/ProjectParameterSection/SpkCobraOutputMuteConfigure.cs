/*
 * Holds two SpkMuteCfgTAG entries of output mute settings. Construction calls SetDefault, which
 * writes 0 into each entry's _mute, and Copy takes both entries from another instance, returning
 * false only for a null source.
 */
using System;

using MELDARIA.ALControlLib.Common;

namespace MELDARIA.ALControlLib.ProjectParameterSection
{
	sealed public class SpkCobraOutputMuteConfigure
	{
		public SpkMuteCfgTAG[] Param { get { return _param; } }

		private SpkMuteCfgTAG[] _param;

		public SpkCobraOutputMuteConfigure()
		{
			_param = new SpkMuteCfgTAG[2];
			SetDefault();
		}

		public Boolean Copy(SpkCobraOutputMuteConfigure parameterClass)
		{
			if (parameterClass == null) { return false; }

			for (int i = 0; i < 2; i++)
			{
				_param[i] = parameterClass.Param[i];
			}

			return true;
		}

		public void SetDefault()
		{
			for (int i = 0; i < 2; i++)
			{
				_param[i]._mute = 0;
			}
		}

	}
}
