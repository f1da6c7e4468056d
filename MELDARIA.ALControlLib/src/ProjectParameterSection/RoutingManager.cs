namespace MELDARIA.ALControlLib.ProjectParameterSection
{
    /// <summary>
    /// Routing 관련 정보를 정의한다.
    /// </summary>
	public sealed class RoutingManager
	{
		/// <summary>
		/// Routing 설정 정보.
		/// </summary>
		public RoutingConfigure RoutingConfigure { get; private set; }
		
		/// <summary>
		/// Routing 프리셋 정보.
		/// </summary>
		public RoutingPresetManager RoutingPresetManager { get; private set; }
		
        public RoutingManager()
        {
			this.RoutingConfigure = new RoutingConfigure();
            this.RoutingPresetManager = new RoutingPresetManager();
        }

		/// <summary>
		/// 다른 Routing Manager 정보를 복사한다.
		/// </summary>
		public bool Copy(RoutingManager parameterClass)
		{
			// The current configuration is copied first. If the preset copy then fails, the
			// configuration has already changed and is not restored.
			if (!CopyCurrentParameter(parameterClass))
				return false;

			if (!this.RoutingPresetManager.Copy(parameterClass.RoutingPresetManager))
				return false;

			return true;
		}

		public bool CopyCurrentParameter(RoutingManager parameterClass)
		{
			// A null source returns false before anything is changed.
			if (parameterClass == null)
				return false;

			if (!this.RoutingConfigure.Copy(parameterClass.RoutingConfigure))
				return false;

			return true;
		}

		/// <summary>
		/// 기본 값으로 설정한다.
		/// </summary>
		public void SetDefault()
		{
			this.RoutingConfigure.SetDefault();
            this.RoutingPresetManager.SetDefault();
		}
        
    }
}
