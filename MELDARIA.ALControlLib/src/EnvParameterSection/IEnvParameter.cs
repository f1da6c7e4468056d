/*
 * Exposes network environment settings through one read-only property.
 */
namespace MELDARIA.ALControlLib.EnvParameterSection
{
    public interface IEnvParameter
    {
        #region environment parameter manager
        NetworkEnvParameter NetworkEnvParameter { get; }
        #endregion
    }
}
