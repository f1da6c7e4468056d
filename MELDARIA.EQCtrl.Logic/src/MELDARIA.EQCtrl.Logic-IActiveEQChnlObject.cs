namespace MELDARIA.EQCtrl.Logic
{
    /// <summary>
    /// Lets an object be bound to an ActiveEQChnlObject.
    /// </summary>
    public interface IActiveEQChnlObject
    {
        /// <summary>
        /// ActiveEQChnlObject バインド
        /// </summary>
        /// <param name="eqChnlObject"></param>
        void BindActiveEQChnlObject(ActiveEQChnlObject eqChnlObject);
    }
}
