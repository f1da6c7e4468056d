/*
 * Keeps a list of CobraNetBundleEntity objects for data binding and exposes it only as a read-only
 * observable view. Add, Remove, Clear, Find and the Refresh methods change or walk the private
 * collection under a lock, and every added entity gets this manager as its Manager. The stack
 * operations add a StackEntity to every bundle or remove it from every bundle, and removing a
 * whole bundle renumbers the remaining ones through SetIndex. A paired manager in OtherManager is
 * refreshed together with this one. Two fixed 64-slot flag arrays record which names and numbers
 * the user has edited, and the class also checks for duplicate bundle names and numbers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.Contracts;
using System.Linq.Expressions;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
	/// <summary>
	/// CobraNet項目複数管理クラス
	/// </summary>
	public sealed class CobraNetBundleEntityManager
	{
		#region プロパティ

		/// <summary>
		/// コレクション
		/// </summary>
		public ReadOnlyObservableCollection<CobraNetBundleEntity> Collection { get; private set; }

		/// <summary>
		/// もう一方のデバイス類識別用のマネージャを取得・設定する (Input=入力用, Output=出力用)
		/// </summary>
		internal CobraNetBundleEntityManager OtherManager { get; set; }

		/// <summary>
		/// ユーザー操作による編集フラグ配列
		/// </summary>
		public bool[] IsNameEdit { get; private set; }

		/// <summary>
		/// ユーザー操作による編集フラグ配列
		/// </summary>
		public bool[] IsNumberEdit { get; private set; }

		/// <summary>
		/// プリセット元ワークメモリ
		/// </summary>
		internal WorkMemoryBundle WorkMemoryOrigin { get; set; }

		#endregion
		#region 内部変数

		/// <summary>
		/// 排他制御用オブジェクト
		/// </summary>
		private readonly object _syncRoot = new object();

		/// <summary>
		/// コレクション
		/// </summary>
		private readonly ObservableCollection<CobraNetBundleEntity>	_cobraNetBundleEntities;

		#endregion

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CobraNetBundleEntityManager()
		{
			_cobraNetBundleEntities = new ObservableCollection<CobraNetBundleEntity>();
			// The read-only wrapper is a live view over _cobraNetBundleEntities, so changes made
			// through this manager reach bound observers, while outside code cannot add or remove
			// items directly.
			Collection = new ReadOnlyObservableCollection<CobraNetBundleEntity>(_cobraNetBundleEntities);

			this.OtherManager = null;
			this.WorkMemoryOrigin = null;
			// The edit-flag arrays always have 64 entries, whatever the bundle count; EditedName
			// and EditedNumber ignore any index outside 0-63.
			this.IsNameEdit = new bool[64];
			this.IsNumberEdit = new bool[64];
		}


		#region リスト操作用メソッド

		/// <summary>
		/// コレクションクリア
		/// </summary>
		public void Clear()
		{
			lock( _syncRoot )
			{
				_cobraNetBundleEntities.Clear();
			}
		}

		/// <summary>
		/// コレクションに追加
		/// </summary>
		/// <param name="entity">追加するエンティティ</param>
		/// <returns>成否</returns>
		public bool Add( CobraNetBundleEntity entity )
		{
			if(entity == null)
			{
				return false;
			}

			lock( _syncRoot )
			{
				// Manager is set before the entity joins the list, so the back-reference is
				// already in place when collection-change observers see the entity.
				entity.Manager = this;
				_cobraNetBundleEntities.Add( entity );
			}

			return true;
		}

		/// <summary>
		/// コレクションから削除
		/// </summary>
		/// <param name="entity">削除するエンティティ</param>
		/// <returns>成否</returns>
		public bool Remove( CobraNetBundleEntity entity )
		{
			if(entity == null)
			{
				return false;
			}

			bool ret;
			lock( _syncRoot )
			{
				ret = _cobraNetBundleEntities.Remove(entity);
			}

			return ret;
		}

		/// <summary>
		/// エンティティの検索
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public CobraNetBundleEntity Find(ushort id)
		{
			CobraNetBundleEntity ret;

			lock (_syncRoot)
			{
				// Returns the first entity with a matching ID, or null if none matches.
				ret = _cobraNetBundleEntities.FirstOrDefault(entity => entity.ID == id);
			}

			return ret;
		}

		#region スタック操作モード用

		/// <summary>
		/// 作成時にスタックリストを渡してもらった場合の追加
		/// </summary>
		/// <remarks>当然ですがInput用Managerで呼び出してください。( Output, Originalでも動いちゃいますけど )</remarks>
		/// <param name="stack"></param>
		/// <param name="stack_list"></param>
		/// <returns></returns>
		public bool AddStack( StackEntity stack, StackEntityManager stack_list )
		{
			if( stack == null ) return false;
			if( stack_list == null ) return false;

			//当該ファンクションをエンティティ化
			CobraNetBundleEntity item = new CobraNetBundleEntity( stack_list.Collection.Count, CobraNetBundleType.Output );
			// The new bundle's index is the current number of stacks in stack_list. It is typed
			// Output and takes the stack's ID as its own.
			item.ID = stack.ID;

			//存在スタックの登録
			int length = stack_list.Collection.Count;
			// The new bundle receives every stack already listed in stack_list.
			for( int i=0; i<length; i++ )
			{
				item.AddStack( stack_list.Collection[i] );
			}
			// After Add, the call below also gives stack to every bundle, this new one included,
			// so the new bundle ends up with the listed stacks plus stack.
			Add( item );

			//最後に自分向けの分だけ登録する
			return this.AddStack( stack );
		}

		/// <summary>
		/// CobraNetの設定を追加
		/// </summary>
		/// <param name="stack">追加スタック</param>
		/// <returns>追加成否</returns>
		public bool AddStack( StackEntity stack )
		{
			if( stack == null ) return false;

			int length = _cobraNetBundleEntities.Count;
			// Null entries are skipped, and the result is always true once stack is non-null.
			for( int i=0; i<length; i++ )
			{
				if( _cobraNetBundleEntities[i] != null )
				{
					_cobraNetBundleEntities[i].AddStack( stack );
				}
			}

			return true;
		}

		/// <summary>
		/// CobraNetの設定を削除
		/// </summary>
		/// <param name="stack_id">削除スタックID</param>
		/// <returns>追加成否</returns>
		public bool RemoveStack( ushort stack_id )
		{
			int len = _cobraNetBundleEntities.Count;
			for( int i=0; i<len; i++ )
			{
				_cobraNetBundleEntities[i].RemoveStack( stack_id );
			}

			return true;
		}

		/// <summary>
		/// バンドルを削除する
		/// </summary>
		/// <param name="stack_id"></param>
		/// <returns></returns>
		public bool RemoveStackBundle( ushort stack_id )
		{
			int index = -1;

			int length = _cobraNetBundleEntities.Count;
			for( int i=0; i<length; i++ )
			{
				//削除したいバンドルはここで削除
				if( _cobraNetBundleEntities[i].ID == stack_id )
				{
					// Only the first bundle with a matching ID is removed.
					this.Remove( _cobraNetBundleEntities[i] );
					index = i;
					break ;
				}
			}

			//最後のバンドルを削除した場合、または削除するバンドルが見つからなかった場合は何もしない
			if( index < 0 || index == _cobraNetBundleEntities.Count ) return true;

			//削除した場所以降のインデックスを修正しておく
			length = _cobraNetBundleEntities.Count;
			// If the removed bundle was the last one, index now equals Count and nothing is
			// renumbered. Otherwise every bundle, not only those after the gap, gets SetIndex with
			// its position. Example: with three bundles, removing position 1 leaves two,
			// renumbered 0 and 1; removing position 2 returns early.
			for( int i=0; i<length; i++ )
			{
				if( _cobraNetBundleEntities[i] != null )
				{
					//カラムインデックスの修正
					_cobraNetBundleEntities[i].SetIndex( i );
				}
			}

			return true;
		}

		/// <summary>
		/// プロパティの変更通知を全通知
		/// </summary>
		/// <remarks>スレッドセーフ</remarks>
		/// <param name="col_index">列カラム</param>
		/// <param name="selected_index">除外するバンドルインデックス</param>
		/// <returns>成否</returns>
		public bool Refresh( int col_index, int selected_index )
		{
			lock( _syncRoot )
			{
				CobraNetBundleEntity item;

				int length = _cobraNetBundleEntities.Count;
				for( int i=0; i<length; i++ )
				{
					item = _cobraNetBundleEntities[i];
					// Each bundle's Index is compared with selected_index, so the bundle at that
					// index is skipped and only the others are refreshed.
					if( item.Index != selected_index )
					{
						item.Refresh( col_index );
					}
				}
			}

			//もう一方のデバイス情報も更新する
			if( this.OtherManager != null )
			{
				// The partner uses the one-argument overload, which does not touch its own
				// OtherManager, so two managers that point at each other do not recurse. The call
				// happens after this manager's lock is released.
				this.OtherManager.Refresh( col_index );
			}

			return true;
		}

		/// <summary>
		/// プロパティの変更通知を全通知
		/// </summary>
		/// <param name="col_index">列カラム</param>
		/// <returns>成否</returns>
		public bool Refresh( int col_index )
		{
			lock( _syncRoot )
			{
				CobraNetBundleEntity item;

				int length = _cobraNetBundleEntities.Count;
				for( int i=0; i<length; i++ )
				{
					item = _cobraNetBundleEntities[i];
					item.Refresh( col_index );
				}
			}

			return true;
		}

		#endregion
		#region ユーザー編集フラグ

		/// <summary>
		/// 名前が編集された
		/// </summary>
		/// <param name="index"></param>
		public void EditedName( int index )
		{
			if( index < 0 || index >= 64 ) return ;
			this.IsNameEdit[ index ] = true;
		}

		/// <summary>
		/// 番号が編集された
		/// </summary>
		/// <param name="index"></param>
		public void EditedNumber( int index )
		{
			if( index < 0 || index >= 64 ) return ;
			this.IsNumberEdit[ index ] = true;
		}

		/// <summary>
		/// 編集済フラグをクリア
		/// </summary>
		public void ClearEditFlag()
		{
			int len = this.IsNameEdit.Length;
			for( int i=0; i<len; i++ ) this.IsNameEdit[i] = false;

			len = this.IsNumberEdit.Length;
			for( int i=0; i<len; i++ ) this.IsNumberEdit[i] = false;
		}

		#endregion


		/// <summary>
		/// 引数で指定された入力番号のバンドルが重複しているかどうかを取得する。
		/// </summary>
		/// <param name="bundle_number"></param>
		/// <returns></returns>
		public bool IsDuplicateBundleNumber( int bundle_number )
		{
			// Bundle number 0 is never reported as a duplicate.
			if( bundle_number == 0 ) return false;

			int count = _cobraNetBundleEntities.Count( entity =>
			{
				return entity.InputNumber == bundle_number;
			} );

			// The bundle being checked is itself in the list, so a count of 1 is only that bundle;
			// a duplicate needs a second match.
			return count > 1;
		}

		/// <summary>
		/// 引数で指定されたバンドル名が既存のものと重複しているかどうかを取得する。
		/// </summary>
		/// <param name="bundle_name"></param>
		/// <returns></returns>
		public bool IsDuplicateBundleName( string bundle_name )
		{
			// Null or empty names are never duplicates. Names are compared with ordinal equality,
			// so names that differ only in case count as different.
			if( string.IsNullOrEmpty(bundle_name) ) return false;

			int count = _cobraNetBundleEntities.Count( entity =>
			{
				return (entity.BundleName == bundle_name);
			} );

			return count > 1;
		}

		#endregion
	}
}
