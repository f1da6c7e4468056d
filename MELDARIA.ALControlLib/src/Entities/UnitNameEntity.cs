using System;

using MELDARIA.ALControlLib.ProjectParameterSection;
using MELDARIA.ALControlLib.MainControlProcessorSection;

namespace MELDARIA.ALControlLib.Entities
{
    /// <summary>
    /// UNITネーム エンティティクラス
    /// </summary>
    sealed public class UnitNameEntity
    {
        #region メンバ変数

        /// <summary>
        /// Used only by IsMain to find the owning stack.
        /// </summary>
        readonly StackEntity _parent;

        #endregion

        #region プロパティ

        public UInt16 ID { get; set; }


        /// <summary>
        /// Gets the name of the unit.
        /// </summary>
        /// <value>The name of the unit.</value>
        public String UnitName
        {
            get
            {
                // Looked up on every read and never cached, so the name follows renames in
                // SpkManager. It is empty when the unit is not found.
                var spkInfo = GetSpkInformation();

                if (spkInfo == null)
                {
                    return String.Empty;
                }

                return spkInfo.GetFullName();

            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is main.
        /// </summary>
        /// <value><c>true</c> if this instance is main; otherwise, <c>false</c>.</value>
        public Boolean IsMain
        {
            get
            {
                // False when the stack cannot be found. True only when ID equals the stack's
                // _masterSpeaker.
                var stack = _parent.GetStackInformation();
                if (stack == null)
                {
                    return false;
                }

                if (this.ID != stack._masterSpeaker)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// Initializes a new instance of the <see cref="UnitNameEntity"/> class.
        /// </summary>
        public UnitNameEntity(UInt16 id, StackEntity parent)
        {
            this.ID = id;
            _parent = parent;
        }

        #endregion

        #region パブリック メソッド

        public SpkInformation GetSpkInformation()
        {
            // Resolved through the current project parameters on every call. Callers here handle a
            // null result.
            return MainControlProcessor.GetInstance().ProjectParameterInterface.Parameter.SpkManager.ListFind(this.ID);
        }

        #endregion
    }
}
