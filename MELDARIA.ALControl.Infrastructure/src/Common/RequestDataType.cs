/*
 * Kinds of data a RequestPayload asks for; the view models here send View or Request.
 */
namespace MELDARIA.ALControl.Infrastructure.Common
{
    /// <summary>
    /// 要求するデータの種類です（<see cref="Events.Payloads.RequestPayload.DataType"/>）。
    /// </summary>
    public enum RequestDataType
    {
        None,
        Default,
        Request,
        General,
        View,
        ViewData,
        Observe,
        TaskSetting
    }
}
