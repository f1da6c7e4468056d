namespace MELDARIA.ALControl.Infrastructure.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MessageResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal MessageResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDARIA.ALControl.Infrastructure.Properties.MessageResources", typeof(MessageResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ErrorAdjustBeam {
            get {
                return ResourceManager.GetString("ErrorAdjustBeam", resourceCulture);
            }
        }
        
        public static string ErrorApplicationCrashed {
            get {
                return ResourceManager.GetString("ErrorApplicationCrashed", resourceCulture);
            }
        }
        
        public static string ErrorBulkFindSpeaker {
            get {
                return ResourceManager.GetString("ErrorBulkFindSpeaker", resourceCulture);
            }
        }
        
        public static string ErrorBundleNameDuplicated {
            get {
                return ResourceManager.GetString("ErrorBundleNameDuplicated", resourceCulture);
            }
        }
        
        public static string ErrorBundleNameNeeded {
            get {
                return ResourceManager.GetString("ErrorBundleNameNeeded", resourceCulture);
            }
        }
        
        public static string ErrorBundleNumberDuplicated {
            get {
                return ResourceManager.GetString("ErrorBundleNumberDuplicated", resourceCulture);
            }
        }
        
        public static string ErrorDataMismatch {
            get {
                return ResourceManager.GetString("ErrorDataMismatch", resourceCulture);
            }
        }
        
        public static string ErrorDetectNewerVersion {
            get {
                return ResourceManager.GetString("ErrorDetectNewerVersion", resourceCulture);
            }
        }
        
        public static string ErrorIpFieldFrom0To255 {
            get {
                return ResourceManager.GetString("ErrorIpFieldFrom0To255", resourceCulture);
            }
        }
        
        public static string ErrorIpFieldNeeded {
            get {
                return ResourceManager.GetString("ErrorIpFieldNeeded", resourceCulture);
            }
        }
        
        public static string ErrorParameterIsInvalid {
            get {
                return ResourceManager.GetString("ErrorParameterIsInvalid", resourceCulture);
            }
        }
        
        public static string ErrorParameterIsNull {
            get {
                return ResourceManager.GetString("ErrorParameterIsNull", resourceCulture);
            }
        }
        
        public static string ErrorParameterIsNullOrEmpty {
            get {
                return ResourceManager.GetString("ErrorParameterIsNullOrEmpty", resourceCulture);
            }
        }
        
        public static string ErrorParameterIsOutOfRange {
            get {
                return ResourceManager.GetString("ErrorParameterIsOutOfRange", resourceCulture);
            }
        }
        
        public static string ErrorPasswordFieldFrom4To16 {
            get {
                return ResourceManager.GetString("ErrorPasswordFieldFrom4To16", resourceCulture);
            }
        }
        
        public static string ErrorPasswordFieldNeeded {
            get {
                return ResourceManager.GetString("ErrorPasswordFieldNeeded", resourceCulture);
            }
        }
        
        public static string ErrorPrepare {
            get {
                return ResourceManager.GetString("ErrorPrepare", resourceCulture);
            }
        }
        
        public static string ErrorPresetNameDuplicated {
            get {
                return ResourceManager.GetString("ErrorPresetNameDuplicated", resourceCulture);
            }
        }
        
        public static string ErrorPresetNameNeeded {
            get {
                return ResourceManager.GetString("ErrorPresetNameNeeded", resourceCulture);
            }
        }
        
        public static string ErrorPriorityFieldFrom0To128 {
            get {
                return ResourceManager.GetString("ErrorPriorityFieldFrom0To128", resourceCulture);
            }
        }
        
        public static string ErrorPriorityFieldNeeded {
            get {
                return ResourceManager.GetString("ErrorPriorityFieldNeeded", resourceCulture);
            }
        }
        
        public static string ErrorProjectExport {
            get {
                return ResourceManager.GetString("ErrorProjectExport", resourceCulture);
            }
        }
        
        public static string ErrorProjectImport {
            get {
                return ResourceManager.GetString("ErrorProjectImport", resourceCulture);
            }
        }
        
        public static string ErrorRegionManagerIsNull {
            get {
                return ResourceManager.GetString("ErrorRegionManagerIsNull", resourceCulture);
            }
        }
        
        public static string ErrorSpeakerNameDuplicated {
            get {
                return ResourceManager.GetString("ErrorSpeakerNameDuplicated", resourceCulture);
            }
        }
        
        public static string ErrorSpeakerNameNeeded {
            get {
                return ResourceManager.GetString("ErrorSpeakerNameNeeded", resourceCulture);
            }
        }
        
        public static string ErrorStackNameDuplicated {
            get {
                return ResourceManager.GetString("ErrorStackNameDuplicated", resourceCulture);
            }
        }
        
        public static string ErrorStackNameNeeded {
            get {
                return ResourceManager.GetString("ErrorStackNameNeeded", resourceCulture);
            }
        }
        
        public static string ErrorSystemConfigurationMismatch {
            get {
                return ResourceManager.GetString("ErrorSystemConfigurationMismatch", resourceCulture);
            }
        }
        
        public static string InfoAddingUnit {
            get {
                return ResourceManager.GetString("InfoAddingUnit", resourceCulture);
            }
        }
        
        public static string InfoBulkRxNormal {
            get {
                return ResourceManager.GetString("InfoBulkRxNormal", resourceCulture);
            }
        }
        
        public static string InfoConfirmBulkSkip {
            get {
                return ResourceManager.GetString("InfoConfirmBulkSkip", resourceCulture);
            }
        }
        
        public static string InfoConfirmDiscardEdit {
            get {
                return ResourceManager.GetString("InfoConfirmDiscardEdit", resourceCulture);
            }
        }
        
        public static string InfoConfirmPasswordFail {
            get {
                return ResourceManager.GetString("InfoConfirmPasswordFail", resourceCulture);
            }
        }
        
        public static string InfoConfirmRemove {
            get {
                return ResourceManager.GetString("InfoConfirmRemove", resourceCulture);
            }
        }
        
        public static string InfoConfirmSaveFile {
            get {
                return ResourceManager.GetString("InfoConfirmSaveFile", resourceCulture);
            }
        }
        
        public static string InfoConfirmStorePreset {
            get {
                return ResourceManager.GetString("InfoConfirmStorePreset", resourceCulture);
            }
        }
        
        public static string InfoConfirmStorePresetFile {
            get {
                return ResourceManager.GetString("InfoConfirmStorePresetFile", resourceCulture);
            }
        }
        
        public static string InfoConnectionError {
            get {
                return ResourceManager.GetString("InfoConnectionError", resourceCulture);
            }
        }
        
        public static string InfoConnectionSettingHaveIdProblem {
            get {
                return ResourceManager.GetString("InfoConnectionSettingHaveIdProblem", resourceCulture);
            }
        }
        
        public static string InfoConnectionSettingHaveIpProblem {
            get {
                return ResourceManager.GetString("InfoConnectionSettingHaveIpProblem", resourceCulture);
            }
        }
        
        public static string InfoConnectionSettingIdNotSet {
            get {
                return ResourceManager.GetString("InfoConnectionSettingIdNotSet", resourceCulture);
            }
        }
        
        public static string InfoConnectionSettingInvalidId {
            get {
                return ResourceManager.GetString("InfoConnectionSettingInvalidId", resourceCulture);
            }
        }
        
        public static string InfoConnectionSettingNoIpProblem {
            get {
                return ResourceManager.GetString("InfoConnectionSettingNoIpProblem", resourceCulture);
            }
        }
        
        public static string InfoConnectionSettingNoUnitProblem {
            get {
                return ResourceManager.GetString("InfoConnectionSettingNoUnitProblem", resourceCulture);
            }
        }
        
        public static string InfoDataMismatch {
            get {
                return ResourceManager.GetString("InfoDataMismatch", resourceCulture);
            }
        }
        
        public static string InfoDeleteSimulationResult {
            get {
                return ResourceManager.GetString("InfoDeleteSimulationResult", resourceCulture);
            }
        }
        
        public static string InfoGettingData {
            get {
                return ResourceManager.GetString("InfoGettingData", resourceCulture);
            }
        }
        
        public static string InfoHaveFwProblem {
            get {
                return ResourceManager.GetString("InfoHaveFwProblem", resourceCulture);
            }
        }
        
        public static string InfoLackOfUnit {
            get {
                return ResourceManager.GetString("InfoLackOfUnit", resourceCulture);
            }
        }
        
        public static string InfoMultiCircle {
            get {
                return ResourceManager.GetString("InfoMultiCircle", resourceCulture);
            }
        }

        public static string InfoProgressAddUnit {
            get {
                return ResourceManager.GetString("InfoProgressAddUnit", resourceCulture);
            }
        }
        
        public static string InfoProgressBlinkLed {
            get {
                return ResourceManager.GetString("InfoProgressBlinkLed", resourceCulture);
            }
        }
        
        public static string InfoProgressConnectionClosing {
            get {
                return ResourceManager.GetString("InfoProgressConnectionClosing", resourceCulture);
            }
        }
        
        public static string InfoProgressLogExporting {
            get {
                return ResourceManager.GetString("InfoProgressLogExporting", resourceCulture);
            }
        }
        
        public static string InfoProgressProjectExporting {
            get {
                return ResourceManager.GetString("InfoProgressProjectExporting", resourceCulture);
            }
        }
        
        public static string InfoProgressProjectImporting {
            get {
                return ResourceManager.GetString("InfoProgressProjectImporting", resourceCulture);
            }
        }
        
        public static string InfoProgressSendIpConfigure {
            get {
                return ResourceManager.GetString("InfoProgressSendIpConfigure", resourceCulture);
            }
        }
        
        public static string InfoProgressSendUnitId {
            get {
                return ResourceManager.GetString("InfoProgressSendUnitId", resourceCulture);
            }
        }
        
        public static string InfoProgressUpdateFirmware {
            get {
                return ResourceManager.GetString("InfoProgressUpdateFirmware", resourceCulture);
            }
        }
        
        public static string InfoSendingIpSetting {
            get {
                return ResourceManager.GetString("InfoSendingIpSetting", resourceCulture);
            }
        }
        
        public static string InfoSendingUnitId {
            get {
                return ResourceManager.GetString("InfoSendingUnitId", resourceCulture);
            }
        }
        
        public static string InfoSteeringConfirmDiscardEdit {
            get {
                return ResourceManager.GetString("InfoSteeringConfirmDiscardEdit", resourceCulture);
            }
        }
        
        public static string InfoSteeringNotApply {
            get {
                return ResourceManager.GetString("InfoSteeringNotApply", resourceCulture);
            }
        }
        
        public static string InfoSteeringSimulating {
            get {
                return ResourceManager.GetString("InfoSteeringSimulating", resourceCulture);
            }
        }
        
        public static string InfoStructError {
            get {
                return ResourceManager.GetString("InfoStructError", resourceCulture);
            }
        }
        
        public static string InfoSynchronizing {
            get {
                return ResourceManager.GetString("InfoSynchronizing", resourceCulture);
            }
        }
        
        public static string InfoUnitsNotFound {
            get {
                return ResourceManager.GetString("InfoUnitsNotFound", resourceCulture);
            }
        }
        
        public static string InfoUpdatingFirmware {
            get {
                return ResourceManager.GetString("InfoUpdatingFirmware", resourceCulture);
            }
        }
    }
}
