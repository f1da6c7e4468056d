/*
 * Runs a filter edit session: OnLoaded starts it with ModelFacade.StartImpedimentLogFilterEdit and
 * shows each non-null filter entity as a checkable item, and OnUnloaded copies the check states
 * back to the entities. The edit is committed only when IsOK is true at unload; otherwise it is
 * ended with false. The entities and items are kept in fields between the two calls and cleared at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Common;
using MELDARIA.ALControl.Infrastructure.Models;
using MELDARIA.ALControlLib.Entities;

namespace MELDARIA.ALControl.ViewModels
{
	/// <summary>
	/// エラーログ絞り込み設定ダイアログのビューモデルを表現します。
	/// </summary>
	internal sealed partial class ErrorLogSettingDialogViewModel : Infrastructure.Livet.ViewModelBase
	{
		/// <summary>
		/// ログの種類を表します。
		/// </summary>
		public sealed partial class LogSettingInfo
			: CheckableListItem
		{
			/// <summary>
			/// フィルター識別子を取得します。
			/// </summary>
			public ImpedimentFilterID FilterID { get; private set; }

			/// <summary>
			/// 表示順の添字に当たる<see cref="InfraConstant.ImpedimentFilterIDs"/>のラベルで初期化します。
			/// </summary>
			public LogSettingInfo(ImpedimentFilterID filterID, int index, Boolean isChecked)
				: base(InfraConstant.ImpedimentFilterIDs[index].Value, isChecked)
			{
				this.FilterID = filterID;
			}
		}

		/// <summary>
		/// ログの種類の実態です。
		/// </summary>
		private ReadOnlyCollection<LogSettingInfo> _logSettings;

		/// <summary>
		/// フィルター実態です。
		/// </summary>
		private ReadOnlyCollection<ImpedimentFilterEntity> _entities;

		/// <summary>
		/// ログの種類を取得します。
		/// </summary>
		public ReadOnlyCollection<LogSettingInfo> LogSettings
		{
			get { return this._logSettings; }
			private set
			{
				if (this._logSettings == value) { return; }
				this._logSettings = value;
				this.RaisePropertyChanged(() => this.LogSettings);
			}
		}

		/// <summary>
		/// 設定が確定されているとき、<see langword="true"/>
		/// それ以外の場合、<see langword="false"/>
		/// を返す値を取得または設定します。
		/// </summary>
		public Boolean IsOK { get; set; }

		/// <summary>
		/// <see cref="ErrorLogSettingDialogViewModel"/>クラスの新しいインスタンスを初期化します。
		/// </summary>
		internal ErrorLogSettingDialogViewModel() { }

		/// <summary>
		/// ビューを読み込んだあとの処理を実装します。
		/// </summary>
		protected sealed override void OnLoaded()
		{
			base.OnLoaded();

			// 確定フラグを降ろしておく。
			this.IsOK = false;

			this._entities = ModelFacade.StartImpedimentLogFilterEdit();
			if (this._entities != null)
			{
				var settings = new List<LogSettingInfo>();
				// The wrapper is published while still empty; items added below show through it,
				// but ReadOnlyCollection raises no collection-change events.
				this.LogSettings = new ReadOnlyCollection<LogSettingInfo>(settings);

				// Index counts only non-null entities, so with entities A, null, B the item for B
				// gets index 1 and the label at ImpedimentFilterIDs[1]; labels follow position,
				// not FilterID.
				var indexedEntities = this._entities
					.Where(entity => !(entity == null))
					.Select((Value, Index) => new { Value, Index });

				foreach (var indexedEntity in indexedEntities)
				{
					// ImpedimentFilterIDs needs at least as many entries as there are non-null
					// entities, or the constructor's lookup throws.
					settings.Add(new LogSettingInfo(indexedEntity.Value.FilterID, indexedEntity.Index, indexedEntity.Value.IsOutput));
				}
			}
		}

		/// <summary>
		/// ビューをアンロードしたあとの処理を実装します。
		/// </summary>
		protected sealed override void OnUnloaded()
		{
			base.OnUnloaded();

			// OnLoaded reset IsOK to false, so an unload without it being set discards the edits.
			if (this.IsOK && this.LogSettings != null && this._entities != null)
			{
				// Inner join on FilterID: items with no matching entity are skipped, and duplicate
				// IDs pair every combination.
				var results = this.LogSettings
					.Where(info => !(info == null))
					.Join
					(
						this._entities.Where(entity => !(entity == null)),
						info => info.FilterID,
						entity => entity.FilterID,
						(info, entity) => new { Entity = entity, IsOutput = info.IsChecked }
					);

				// 取得した設定をデータベースへ渡す。
				foreach (var result in results)
				{
					result.Entity.IsOutput = result.IsOutput;
				}

				ModelFacade.EndImpedimentLogFilterEdit(true);
			}
			else
			{
				// Also reached when the start call returned null entities.
				ModelFacade.EndImpedimentLogFilterEdit(false);
			}

			// 後始末
			this._logSettings = null;
			this._entities = null;
		}
	}
}
