/*
 * Walks the WPF element tree below a start element and hands a crossover channel object to the
 * first element that implements IBindXoverChnlObject, reporting whether any such element was
 * found.
 */
using System.Windows;
using MELDARIA.WPFHelper;

namespace MELDARIA.EQCtrl.Logic
{
    public class BindXoverChnlObject
    {
        /// <summary>
        /// 指定したフレームワーク要素のTree下にあるIBindXoverChnlObjectにXoverChnlObjをBindObjectで設定する。
        /// </summary>
        /// <param name="obj">Xoverオブジェクト</param>
        /// <param name="startElement">探索の開始位置となるフレームワーク要素</param>
        /// <returns>指定したフレームワーク要素のTree下にあるIBindXoverChnlObjectがなければfalseを返し、そうでなければtrue</returns>
        public static bool Bind(XoverChnlObj obj, FrameworkElement startElement)
        {
            var list = WPFTreeHelper.EnumElements(startElement, typeof(IBindXoverChnlObject));
            foreach (var element in list)
            {
                var ibindEq = element as IBindXoverChnlObject;
                if (ibindEq == null)
                    continue;
                ibindEq.BindObject(obj);
                // Returns right after the first bind, so any later matching elements in the
                // enumeration are never bound.
                return true;
            }
            return false;
        }
    }
    
}
