using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// EQ詳細エンティティ管理クラス
    /// </summary>
    sealed public class EQPointEntityManager
	{
		#region パブリック プロパティ

		/// <summary>
		/// リストコレクションプロパティ
		/// </summary>
		public ReadOnlyCollection<EQPointEntity> Collection { get; private set; }

		#endregion

		#region プライベート メンバー

		/// <summary>
		/// EQ詳細エンティティ リストインスタンス
		/// </summary>
		private readonly List<EQPointEntity> _eqPointEntities;

		/// <summary>
		///	ロック用オブジェクト
		/// </summary>
		private readonly Object _syncRoot = new Object();

		#endregion

		#region コンストラクタ

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EQPointEntityManager()
		{
			_eqPointEntities = new List<EQPointEntity>();
			// Collection wraps the same list and is not a copy, so it shows Add, Remove and Clear
			// immediately.
			Collection = new ReadOnlyCollection<EQPointEntity>(_eqPointEntities);
		}
		#endregion

		#region パブリック メソッド

		/// <summary>
		/// Clear
		/// </summary>
		public void Clear()
		{
			lock (_syncRoot)
			{
				_eqPointEntities.Clear();
			}
		}

		/// <summary>
		/// Add
		/// </summary>
		/// <param name="entity">EQ詳細エンティティクラス</param>
		/// <returns>true : success false : failure</returns>
		public Boolean Add(EQPointEntity entity)
		{
			if (entity == null) { return false; }

			lock (_syncRoot)
			{
				// Duplicates are not rejected. Find returns the first entity with a matching ID.
				_eqPointEntities.Add(entity);
			}

			return true;
		}

		/// <summary>
		/// Remove
		/// </summary>
		/// <param name="entity">EQ詳細エンティティクラス</param>
		/// <returns>true : success false : failure</returns>
		public Boolean Remove(EQPointEntity entity)
		{
			if (entity == null) { return false; }

			Boolean result;
			lock (_syncRoot)
			{
				// Removes one occurrence. Returns false when the entity is not in the list.
				result = _eqPointEntities.Remove(entity);
			}

			return result;
		}

		/// <summary>
		/// IDで検索を行う
		/// </summary>
		/// <param name="id">検索するID</param>
		/// <returns>EQ詳細エンティティクラス</returns>
		public EQPointEntity Find(UInt16 id)
		{
			EQPointEntity dst = null;

			lock (_syncRoot)
			{
				// Null when no entity has this id.
				dst = _eqPointEntities.FirstOrDefault(entity => entity.ID == id);
			}

			return dst;
		}
		#endregion
	}
}
