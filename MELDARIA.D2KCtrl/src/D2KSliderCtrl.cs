/*
 * A WPF Slider whose maximize and minimize commands are overridden to do nothing.
 */
using System.Windows.Controls;
namespace MELDARIA.D2KCtrl
{
    public class D2KSliderCtrl : Slider
    {
        protected override void OnMaximizeValue()
        {
        } 

        protected override void OnMinimizeValue()
        {
        } 
    }
}
