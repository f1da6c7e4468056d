namespace MELDARIA.CommonLib
{
    /// <summary>
    /// Each implementer returns an independent copy of itself typed as T.
    /// </summary>
    public interface IDeepCloneable<T> where T : class
    {
        // T は class であることに注意。
        // IDeepCloneable<IMyInterface> とした場合
        // DeepClone メソッドの戻り値の型は IMyInterface となるように、
        // 型パラメータに interface 型を渡せるように、
        // class であることを制約してある。
        T DeepClone();
    }
}
