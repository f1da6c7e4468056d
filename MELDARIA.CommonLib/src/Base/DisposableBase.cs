/*
 * Base class for disposable types: the public Dispose method and the finalizer both go through a
 * private Dispose(bool). That method calls the overridable DisposeManagedResources only on
 * explicit disposal, then DisposeUnmanagedResources, and marks the object disposed once both
 * return. IsDisposing stops the hooks from running again while they are in progress, and
 * IsDisposed stops them from running a second time. Derived classes override the two hooks and
 * call ThrowExceptionIfDisposed in members that need a live object.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MELDARIA.CommonLib.Properties;

namespace MELDARIA.CommonLib.Base
{
    //*************************************************************************
    /// <summary>
    /// アンマネージ リソースを持つクラスで実装される基底クラスです。
    /// </summary>
    //*************************************************************************
    [SuppressMessage(
        "Microsoft.Design",
        "CA1049:TypesThatOwnNativeResourcesShouldBeDisposable",
        Justification = "このクラス自体はアンマネージ リソースを持たないため。")]
    [SuppressMessage(
        "Microsoft.Design",
        "CA1063:ImplementIDisposableCorrectly",
        Justification = "CodeAnalysis に対応していないため。")]
    public abstract class DisposableBase : IDisposable
    {
        #region Fields

        /// <summary>
        /// Serializes calls to the public Dispose so two threads cannot run the cleanup hooks at
        /// the same time; the finalizer path does not take this lock.
        /// </summary>
        private readonly object _syncRoot = new object();
        /// <summary>
        /// Each flag has its own lock, so reading one never waits on the other. These locks only
        /// make single reads and writes atomic; the check-then-set in Dispose(bool) is serialized
        /// by _syncRoot in Dispose().
        /// </summary>
        private readonly object _syncIsDisposed = new object();
        private readonly object _syncIsDisposing = new object();

        private bool _isDisposed;
        private bool _isDisposing;

        #endregion

        #region Properties

        //*********************************************************************
        /// <summary>
        /// オブジェクトが既に解放されているかどうかを取得します。
        /// </summary>
        /// <value>
        /// オブジェクトが既に解放されていれば <c>true</c>; そうでなければ <c>false</c>。
        /// </value>
        //*********************************************************************
        public bool IsDisposed
        {
            get
            {
                lock (this._syncIsDisposed)
                    return this._isDisposed;
            }
            private set
            {
                lock (this._syncIsDisposed)
                    this._isDisposed = value;
            }
        }

        //*********************************************************************
        /// <summary>
        /// オブジェクトが解放の最中かどうかを取得します。
        /// </summary>
        /// <value>
        /// オブジェクトが解放の最中であれば <c>true</c>; そうでなければ <c>false</c>。
        /// </value>
        //*********************************************************************
        public bool IsDisposing
        {
            get
            {
                lock (this._syncIsDisposing)
                    return this._isDisposing;
            }
            private set
            {
                lock (this._syncIsDisposing)
                    this._isDisposing = value;
            }
        }

        #endregion

        #region Methods

        //*********************************************************************
        /// <summary>
        /// マネージ リソースを解放します。
        /// </summary>
        //*********************************************************************
        protected virtual void DisposeManagedResources()
        {
        }

        //*********************************************************************
        /// <summary>
        /// アンマネージ リソースを解放します。
        /// </summary>
        //*********************************************************************
        protected virtual void DisposeUnmanagedResources()
        {
        }

        //*********************************************************************
        /// <summary>
        /// <see cref="DisposableBase"/> オブジェクトによって使用されているリソースを解放し、
        /// ガベージ コレクションによるオブジェクトの再利用前に実行されるクリーンアップ操作を実行します。
        /// </summary>
        //*********************************************************************
        [SuppressMessage(
            "Microsoft.Design",
            "CA1063:ImplementIDisposableCorrectly",
            Justification = "CodeAnalysis に対応していないため。")]
        ~DisposableBase()
        {
            // Passes false so DisposeManagedResources is skipped, because managed objects this
            // instance refers to may already have been finalized; only the unmanaged hook runs
            // here.
            Dispose(false);
        }

        //*********************************************************************
        /// <summary>
        /// アクセスしようとしているのが、解放済みのオブジェクトかどうかを検査し、解放済みの場合は例外を発生させます。
        /// </summary>
        /// <exception cref="ObjectDisposedException">
        /// オブジェクトが既に解放されている。
        /// </exception>
        //*********************************************************************
        protected void ThrowExceptionIfDisposed()
        {
            // Only IsDisposed is checked, not IsDisposing, so members called from inside the
            // cleanup hooks still work while disposal is in progress.
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().FullName);
        }

        //*********************************************************************
        /// <summary>
        /// 派生するクラスで実装される実際の解放処理です。
        /// </summary>
        /// <param name="isDisposing">
        /// <c>true</c> はマネージ リソースとアンマネージ リソースの解放;
        /// <c>false</c> はアンマネージ リソースの解放。
        /// </param>
        //*********************************************************************
        private void Dispose(bool isDisposing)
        {
            //--------------------------------------------------
            // 解放済みオブジェクトを再度解放対象に含めない。
            if (IsDisposed || IsDisposing)
                return;

            // Set before the hooks run so that a nested Dispose call from inside a hook returns at
            // the guard above; Monitor locks are reentrant, so the nested call gets through
            // _syncRoot on the same thread.
            IsDisposing = true;
            try
            {
                if (isDisposing)
                {
                    // Managed resources are released before unmanaged ones, and only when called
                    // from the public Dispose.
                    DisposeManagedResources();
                }

                DisposeUnmanagedResources();

                // Set only after both hooks return. If either hook throws, IsDisposed stays false
                // and a later Dispose call starts the cleanup again from the beginning.
                IsDisposed = true;
            }
            finally
            {
                // Reset even when a hook throws, so the guard does not block a retry.
                IsDisposing = false;
            }
        }
        #endregion

        #region IDisposable members

        //*********************************************************************
        /// <summary>
        /// <see cref="DisposableBase"/> インスタンスによって保持される、アンマネージ リソースおよび
        /// マネージ リソースの解放を実行します。
        /// </summary>
        //*********************************************************************
        public void Dispose()
        {
            lock (this._syncRoot)
            {
                this.Dispose(true);

                // Reached only if Dispose(true) did not throw. After a failed cleanup the
                // finalizer stays registered and later calls Dispose(false).
                GC.SuppressFinalize(this);
            }
        }

        #endregion
    }
}
