using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using MELDARIA.ALControl.Infrastructure.Properties;
using MELDARIA.ALControlLib.Entities;
using MELDARIA.CommonLib.Collections.Generic;
using MELDARIA.CommonLib.Linq;
using MELDARIA.WpfLib.Livet;
using MELDARIA.WpfLib.Linq;


namespace MELDARIA.ALControl.ModuleControl.Models
{
    /// <summary>
    /// CobraNetインプット情報を表します。
    /// </summary>
    internal sealed class CobraNetInputInfo : NotificationObjectBase
    {
        /// <summary>
        /// The number of InputPoint enum values, read once when the type is first used. The
        /// constructor requires exactly this many distinct entities.
        /// </summary>
        private static readonly Int32 _maxInputPoint = Enum.GetValues(typeof(InputPoint)).Length;

        /// <summary>最大インプット数を取得設定します。</summary>
        internal static Int32 MaxInputPoint
        {
            get
            {
                return _maxInputPoint;
            }
        }

        /// <summary>
        /// ソースを取得設定します。
        /// </summary>
        internal CobraNetInputEntity.Source Key { get; private set; }

        /// <summary>
        /// エンティティを取得設定します。
        /// </summary>
        internal ReadOnlyDictionary<InputPoint, CobraNetInputEntity> Entities { get; private set; }

        /// <summary>
        /// ターゲットのインプットを取得設定します。
        /// </summary>
        /// <remarks>
        /// 参照する CobraNetInputEntity エンティティのソースが同一の場合にのみ使用されます。
        /// </remarks>
        public ReadOnlyCollection<InputPoint> TargetInputs { get; private set; }

        /// <summary>
        /// CobraNetInputInfo クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="key">
        /// CobraNetInputInfo オブジェクトへの参照を行うキーとして使用される CobraNetInputEntity.Source オブジェクトを指定します。
        /// </param>
        /// <param name="entities">
        /// CobraNetInputInfo オブジェクトが保持する CobraNetInputEntity オブジェクトの配列を指定します。
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// entities の要素に重複が存在します。
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// key が null 参照です。
        /// または
        /// 値が null 参照です。
        /// </exception>
        internal CobraNetInputInfo(CobraNetInputEntity.Source key, params CobraNetInputEntity[] entities)
        {
            if (key == null)
            {
                // A null key would break equality and hashing, because both go through Key.
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => key), MessageResources.ErrorParameterIsNull);
            }
            if (entities == null)
            {
                throw new ArgumentNullException(LinqUtility.GetMemberName(() => entities), MessageResources.ErrorParameterIsNull);
            }
            // Rule: entities must hold exactly as many distinct elements as InputPoint has values.
            // For example, with four input points, four distinct entities are needed. Repeats of
            // one entity lower the distinct count and cause an ArgumentException. Distinct
            // compares with the entity's own Equals.
            Int32 length = Enum.GetValues(typeof(InputPoint)).Length;
            if (entities.Distinct().Count() != length)
            {
                throw new ArgumentException(MessageResources.ErrorParameterIsInvalid, LinqUtility.GetMemberName(() => entities));
            }

            this.Key = key;

            var dic = new Dictionary<InputPoint, CobraNetInputEntity>();
            var inputs = new List<InputPoint>(length);
            // Null elements are skipped here, but a null still counts as one distinct element in
            // the check above.
            foreach (var item in entities.Where(item => (item != null)))
            {
                // Each kept entity is bound so that later InputSource changes rebuild
                // TargetInputs.
                item.BindNotifyChanged(this, EntityPropertyChangedEventHandler);
                // Two entities with the same Input make Dictionary.Add throw ArgumentException.
                dic.Add(item.Input, item);
                if (key == item.InputSource)
                {
                    inputs.Add(item.Input);
                }
            }
            this.Entities = new ReadOnlyDictionary<InputPoint, CobraNetInputEntity>(dic);
            this.TargetInputs = new ReadOnlyCollection<InputPoint>(inputs);
        }

        /// <summary>
        /// TargetInputs を更新します。
        /// </summary>
        private void UpdateTargetInput()
        {
            // The list is rebuilt from all entities and replaced rather than edited. It holds
            // every input whose source equals Key.
            this.TargetInputs = new ReadOnlyCollection<InputPoint>(
                this.Entities.Values.
                    Where(entity => this.Key.Equals(entity.InputSource)).
                    Select(entity => entity.Input).
                    ToArray());
            // The TargetInputs setter is private and raises nothing, so the change is announced
            // here.
            this.RaisePropertyChanged(() => this.TargetInputs);
        }

        /// <summary>
        /// モデルプロパティチェンジ通知の処理を行います。
        /// </summary>
        /// <param name="sender">イベントソース。</param>
        /// <param name="e">イベントデータ。</param>
        private void EntityPropertyChangedEventHandler(Object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CobraNetInputEntity entity = sender as CobraNetInputEntity;
                if (entity == null)
                {
                    return;
                }

                // Only InputSource changes affect TargetInputs. Other property changes on the
                // entity are ignored.
                var inputSourceName = LinqUtility.GetMemberName(() => entity.InputSource);
                if (e.PropertyName == inputSourceName)
                {
                    this.UpdateTargetInput();
                }


            }
            catch { }
        }


        /// <summary>現在の Object のハッシュ関数として機能します。</summary>
        /// <returns>現在の <see cref="CobraNetInputInfo"/> のハッシュ コードが入る 32 ビット符号付き整数</returns>
        public sealed override Int32 GetHashCode()
        {
            // The hash comes from Key alone, matching Equals. Two infos with the same source hash
            // alike whatever their entities are.
            return this.CreateTuple().GetHashCode();
        }
        /// <summary>CobraNetInputInfo.Keyが等しいかどうかを判断します。</summary>
        /// <param name="value">
        /// <see cref="CobraNetInputInfo"/> とオブジェクトの一致を確認する、<see cref="object"/> 。
        /// </param>
        /// <returns>
        /// <c>true</c> の場合、<see cref="CobraNetInputInfo"/> の Key プロパティが等しい。<c>false</c> の場合、等しくない。
        /// </returns>
        public sealed override Boolean Equals(Object value)
        {
            var other = value as CobraNetInputInfo;
            if (other == null)
            {
                return (false);
            }

            // Equality depends only on Key. Entities and TargetInputs are not compared.
            return this.CreateTuple().Equals(other.CreateTuple());
        }

        /// <summary>CobraNetInputInfo.Keyが等しいかどうかを判断します。</summary>
        /// <param name="left">左辺。</param>
        /// <param name="right">右辺。</param>
        /// <returns>
        /// <c>true</c> の場合、<c>left</c>、<c>right</c> が等しい。<c>false</c> の場合、<c>left</c>、<c>right</c> は等しくない。
        /// </returns>
        internal static Boolean Equals(CobraNetInputInfo left, CobraNetInputInfo right)
        {
            // Casting to Object avoids calling the overloaded == recursively. Two nulls are equal;
            // one null against a non-null is not equal.
            return ((Object)left != null) && ((Object)right != null) ? left.Equals(right) : (Object)left == (Object)right;
        }

        /// <summary>CobraNetInputInfo.Keyが等しいかどうかを判断します。</summary>
        /// <param name="left">左辺。</param>
        /// <param name="right">右辺。</param>
        /// <returns>
        /// <c>true</c> の場合、<c>left</c>、<c>right</c> が等しい。<c>false</c> の場合、<c>left</c>、<c>right</c> は等しくない。
        /// </returns>
        public static Boolean operator ==(CobraNetInputInfo left, CobraNetInputInfo right)
        {
            return CobraNetInputInfo.Equals(left, right);
        }

        /// <summary>CobraNetInputInfo.Keyが等しくないかどうかを判断します。</summary>
        /// <param name="left">左辺。</param>
        /// <param name="right">右辺。</param>
        /// <returns>
        /// <c>true</c> の場合、<c>left</c>、<c>right</c> は等しくない。<c>false</c> の場合、<c>left</c>、<c>right</c> が等しい。
        /// </returns>
        public static Boolean operator !=(CobraNetInputInfo left, CobraNetInputInfo right)
        {
            return !CobraNetInputInfo.Equals(left, right);
        }

        /// <summary>
        /// System.Tuple クラスのインスタンスを初期化します。
        /// </summary>
        /// <remarks>
        /// Equals、operator ==、operator !=、GetHashCode で使用されます。
        /// </remarks>
        /// <returns>初期化された System.Tuple クラスのインスタンス。</returns>
        private Tuple<CobraNetInputEntity.Source> CreateTuple()
        {
            // Wrapping Key in a Tuple makes Equals and GetHashCode use the Source's own Equals and
            // GetHashCode.
            return Tuple.Create(this.Key);
        }
    }
}
