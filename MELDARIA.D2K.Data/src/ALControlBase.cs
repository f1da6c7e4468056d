/*
 * Abstract base for controls that are bindable objects: Name, IsActive, ProtectionLevel and
 * UserLevelType raise a property-changed notification only when their value actually changes. It
 * also implements the dispose pattern. The public Dispose serializes callers on a lock, runs
 * Dispose(true) and suppresses the finalizer, while the finalizer runs Dispose(false) so only the
 * unmanaged hook executes. IsDisposed and IsDisposing each sit behind their own lock object.
 * Derived classes override the data hooks and the two release hooks, and can call
 * ThrowExceptionIfDisposed to guard their members.
 */
using System;
using System.Windows;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.WpfLib.Livet;

namespace MELDARIA.D2K.Data
{
	/// <summary>
	/// AL 컨트롤의 베이스 클래스입니다.
	/// </summary>
	[Serializable]
	public abstract class ALControlBase : NotificationObjectBase, IDisposable
	{
		#region Constructors	

		protected ALControlBase() { }

		#endregion
			
		#region Members

		/// <summary>
		/// _syncRoot serializes public Dispose calls, while the other two objects guard the
		/// disposed and disposing flags separately, so reading one flag never waits on the other.
		/// </summary>
		private readonly object _syncRoot = new object();
		private readonly object _syncIsDisposed = new object();
		private readonly object _syncIsDisposing = new object();

		protected string _name;
		protected bool _isActive;
		protected ProtectionLevel _protectionLevel;
		private UserLevelType _userLevelType;
		private bool _isDisposed;
		private bool _isDisposing;

		#endregion

		#region Properties

		public virtual string Name
		{
			get
			{
				return _name;
			}
			protected set
			{
				// Returning on an equal value means assigning the current name again raises no
				// notification; only a real change reaches RaisePropertyChanged.
				if (_name == value)
					return;

				_name = value;
				RaisePropertyChanged(() => Name);
			}
		}

		public virtual bool IsActive
		{
			get
			{
				return _isActive;
			}
			set
			{
				if (_isActive == value)
					return;

				_isActive = value;
				RaisePropertyChanged(() => IsActive);
			}
		}

		public virtual ProtectionLevel ProtectionLevel
		{
			get 
			{
				return _protectionLevel;
			}
			set
			{
				if (_protectionLevel == value) return;
				_protectionLevel = value;
				RaisePropertyChanged(() => ProtectionLevel);
			}
		}

        /// <summary>
        /// 해당 컨트롤이 감시를 허용하는 사용자 레벨에 관한 값을 설정 및 가져옵니다.
        /// </summary>
        public virtual UserLevelType UserLevelType
        {
			get
			{
				return _userLevelType;
			}
			set
			{
				if (_userLevelType == value) return;
				{
					_userLevelType = value;
					RaisePropertyChanged(() => UserLevelType);
				}
			}
        }

        /// <summary>
        /// 객체의 Dispose 여부를 설정 및 가져옵니다.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                // lockTaken is set by Monitor.Enter itself, so the finally block calls Exit only
                // when the lock was really acquired.
                bool lockTaken = false;
                bool currentValue;
                try
                {
                    System.Threading.Monitor.Enter(_syncIsDisposed, ref lockTaken);
                    currentValue = _isDisposed;
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_syncIsDisposed);
                }
                return currentValue;
            }
            private set
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(_syncIsDisposed, ref lockTaken);
                    _isDisposed = value;
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_syncIsDisposed);
                }
            }
        }

        /// <summary>
        /// 객체의 Dispose 중인지 여부를 설정 및 가져옵니다.
        /// </summary>
        public bool IsDisposing
        {
            get
            {
                bool lockTaken = false;
                bool currentValue;
                try
                {
                    System.Threading.Monitor.Enter(_syncIsDisposing, ref lockTaken);
                    currentValue = _isDisposing;
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_syncIsDisposing);
                }
                return currentValue;
            }
            private set
            {
                bool lockTaken = false;
                try
                {
                    System.Threading.Monitor.Enter(_syncIsDisposing, ref lockTaken);
                    _isDisposing = value;
                }
                finally
                {
                    if (lockTaken)
                        System.Threading.Monitor.Exit(_syncIsDisposing);
                }
            }
        }

		#endregion

		#region Methods

		/// <summary>
		/// These data hooks do nothing by default: SerializeData yields null and PasteData reports
		/// false unless a derived class overrides them.
		/// </summary>
		public virtual void OnNotifyDataChanged(object state) { }
		public virtual void ClearData() { }
		public virtual object SerializeData() { return null; }
		public virtual bool PasteData(object data) { return false; }

		/// <summary>
		/// 관리되는 자원이해제될 때 호출된다.
		/// </summary>
		protected virtual void DisposeManagedResource() { }

        /// <summary>
        /// 관리되지 않는 자원이 해제될 때 호출된다.
        /// </summary>
        protected virtual void DisposeUnmanagedResource() { }

        /// <summary>
        /// 자원 해제된 객체에 접근할 경우 <see cref="ObjectDisposedException"/>을 발생시킵니다.
        /// </summary>
        protected void ThrowExceptionIfDisposed()
        {
            // While disposal is still running, IsDisposed stays false until the hooks finish, so
            // this check throws only after Dispose has completed.
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);
        }

        /// <summary>
        /// Passing false keeps the finalizer from touching managed objects, which may already have
        /// been finalized themselves.
        /// </summary>
        ~ALControlBase()
        {
            Dispose(false);
        }

        /// <summary>
        /// 자원을 해제합니다.
        /// </summary>
        /// <param name="isDisposing">
        /// <c>true</c>이면 명시적으로 해제할 때 호출되고, <c>false</c>이면 비결정적으로 해제할 때 호출합니다.
        /// </param>
		private void Dispose(bool isDisposing)
		{
			// Returning early when disposal is finished or in progress means a hook that calls
			// Dispose again does not re-run the hooks.
			if (this.IsDisposed || this.IsDisposing)
				return;

			// If a hook throws, IsDisposed is never set and the finally block clears IsDisposing,
			// so a later Dispose call runs the hooks again.
			this.IsDisposing = true;
			try
			{
				if (isDisposing)
				{
					// 관리되는 자원을 해제합니다.
					this.DisposeManagedResource();
				}

				// 관리되지 않는 자원은 해제합니다.
				this.DisposeUnmanagedResource();
				
				// 자원이 해제되었음을 표시합니다.
				this.IsDisposed = true;
			}
			finally
			{
				this.IsDisposing = false;
			}
		}

		#endregion

		#region IDisposable members

		/// <summary>
		/// 연관된 모든 자원을 해제합니다.
		/// </summary>
		public void Dispose()
		{
			// Concurrent Dispose calls run one after another under this lock; the second returns
			// without running the hooks if the first one completed.
			lock (_syncRoot)
			{
				// 관리되는 자원을 해제합니다.
				Dispose(true);

				// 본 객체의 종료자(Finalize메서드)가 호출되지 않도록 합니다.
				GC.SuppressFinalize(this);
			}
		}

		#endregion
	}
}
