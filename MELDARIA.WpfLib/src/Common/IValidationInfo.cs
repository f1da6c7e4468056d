/*
 * Extends IDataErrorInfo with an error flag and OnValidate, a per-property hook that runs after
 * attribute checks.
 */
using System.ComponentModel;

namespace MELDARIA.WpfLib.Common
{
    #region [Using Directives] !Auto-Generated!

    #endregion [Using Directives]

    public interface IValidationInfo : IDataErrorInfo
    {
        #region Public Interface

        bool HasError { get; }

        string OnValidate(string propertyName);

        #endregion Public Interface
    }
}
