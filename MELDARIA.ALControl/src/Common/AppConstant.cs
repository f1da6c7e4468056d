/*
 * Holds constants shared across the application. These are message key names for window and dialog
 * messages, the ComboBox index that means nothing is selected, the number of IP address fields,
 * and the resource names of validation error messages. All values are compile-time constants, so
 * they are copied into the code that uses them.
 */
namespace MELDARIA.ALControl.Common
{
    /// <summary>
    /// SRD8Controlアプリケーションの定数
    /// </summary>
    internal static class AppConstant
    {
        //
        // Messenger
        //
        /// <summary>
        /// ウインドウ操作メッセージキー名称
        /// </summary>
        public const string MESSAGE_KEY_WINDOW_ACTION = "WindowsActionMessage";

        /// <summary>
        /// 通信疎通確認ダイアログメッセージキー名称
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_CHECK_CONNECTION_DIALOG = "TransitionCheckConnectionDialog";
        /// <summary>
        /// 通信設定ウィザードダイアログメッセージキー名称
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_WIZARD_CONNECTION_SETTING_DIALOG = "TransitionWizardConnectionSettingDialog";
        /// <summary>
        /// 通信ダイアログメッセージキー名称 
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_COMMUNICATION_DIALOG = "TransitionCommunicationDialog";
        /// <summary>
        /// 一括受信選択ダイアログメッセージキー名称 
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_RECEIVE_BULK_DIALOG = "TransitionReceiveBulkDialog";
        /// <summary>
        /// 重複スタック選択ダイアログメッセージキー名称
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_ADD_STACK_DIALOG = "TransitionAddStackDialog";
        /// <summary>
        /// ファイルオープンダイアログメッセージキー名称 
        /// </summary>
        public const string MESSAGE_KEY_FILE_OPEN_DIALOG = "OpenFileDialog";
        /// <summary>
        /// ファイルセーブダイアログメッセージキー名称 
        /// </summary>
        public const string MESSAGE_KEY_FILE_SAVE_DIALOG = "SaveFileDialog";
        /// <summary>
        /// ユーザー変更メッセージキー名称 
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_USER_CHANGE_DIALOG = "UserChangeDialog";
        /// <summary>
        /// 選りだし回路選択ダイアログメッセージキー名称
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_SELECT_CIRCLE_DIALOG = "TransitionSelectCircleDialog";

        // Keys of the dialogs the shell's menu opens that no view model names.
        public const string MESSAGE_KEY_TRANSITION_EDIT_PRESET_NAME_DIALOG = "TransitionEditPresetNameDialog";
        /// <summary>
        /// Every message key value in this class differs from every other, so no two dialogs share
        /// a key.
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_BOX_PROTECTION_DIALOG = "TransitionBoxProtectionDialog";
        public const string MESSAGE_KEY_TRANSITION_OPERATION_LOG_SETTING_DIALOG = "TransitionOperationLogSettingDialog";
        public const string MESSAGE_KEY_TRANSITION_OPERATION_LOG_DIALOG = "TransitionOperationLogDialog";
        public const string MESSAGE_KEY_TRANSITION_ERROR_LOG_SETTING_DIALOG = "TransitionErrorLogSettingDialog";
        public const string MESSAGE_KEY_TRANSITION_ERROR_LOG_DIALOG = "TransitionErrorLogDialog";
        public const string MESSAGE_KEY_TRANSITION_COBRANET_PARAMETER_DIALOG = "TransitionCobraNetParameterDialog";
        /// <summary>
        /// The value keeps the spelling Infomation, the same spelling the VersionInfomationDialog
        /// class uses.
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_VERSION_DIALOG = "TransitionVersionInfomationDialog";
        public const string MESSAGE_KEY_TRANSITION_STEERING_SETTING_DIALOG = "TransitionSteeringSettingDialog";
        public const string MESSAGE_KEY_TRANSITION_EDIT_BUNDLE_DIALOG = "TransitionEditBundleDialog";
        /// <summary>
        /// The IP setting dialog key sits apart from the IP address field count and error names
        /// below, which are plain values and not message keys.
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_IP_SETTING_DIALOG = "TransitionIPSettingDialog";
        public const string MESSAGE_KEY_TRANSITION_ADD_UNIT_DIALOG = "TransitionAddUnitDialog";
        /// <summary>
        /// These constants are public, though the class itself is internal, so they are still only
        /// reachable inside this assembly.
        /// </summary>
        public const string MESSAGE_KEY_TRANSITION_UNIT_ID_SETTING_DIALOG = "TransitionUnitIDSettingDialog";

        //
        // General
        //
        /// <summary>
        /// ComboBoxが未選択の場合のIndexプロパティの値
        /// </summary>
        internal const int NOT_SELECTED_INDEX = -1;

        // Model
        /// <summary>
        /// IP address field count.
        /// </summary>
        internal const int IP_ADDRESS_FIELD_COUNT = 4;

        // Error message
        internal const string MESSAGE_RESOURCE_NAME_ERROR_IP_FIELD_NEEDED = "ErrorIpFieldNeeded";
        /// <summary>
        /// These values are resource entry names, not message text; the text shown to the user is
        /// not held in this class.
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME_ERROR_IP_FIELD_FROM_0_TO_255 = "ErrorIpFieldFrom0To255";

        /// <summary>
        /// The resource name for the stack nickname duplicate error, the error a duplicate stack
        /// name check would report.
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME_ERROR_STACK_NAME_DUPLICATED = "ErrorStackNameDuplicated";

        /// <summary>
        /// Priority has two error names: one for a missing value and one for a value out of range.
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME_ERROR_PRIORITY_FIELD_NEEDED = "ErrorPriorityFieldNeeded";
        /// <summary>
        /// The range in this name, 0 to 128, is not the 0 to 255 range named for IP fields.
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME_ERROR_PRIORITY_FIELD_FROM_0_TO_128 = "ErrorPriorityFieldFrom0To128";

        /// <summary>
        /// Password errors follow the same pattern as priority: a needed error and a length range
        /// error.
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME_ERROR_PASSWORD_FIELD_NEEDED = "ErrorPasswordFieldNeeded";
        /// <summary>
        /// The range in this name is 4 to 16.
        /// </summary>
        internal const string MESSAGE_RESOURCE_NAME_ERROR_PASSWORD_FIELD_FROM_4_TO_16 = "ErrorPasswordFieldFrom4To16";
    }
}
