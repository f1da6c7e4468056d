namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// Lets an object be bound to an ActiveEQObject.
    /// </summary>
    public interface IActiveEQObject
    {
        /// <summary>
        /// ActiveEQObject バインド
        /// </summary>
        /// <param name="eqObject"></param>
        void BindActiveEQObject(ActiveEQObject eqObject);
    }
}
