namespace MELDARIA.D2K.Data.Properties {
    using System;


    /// <summary>
    ///   強く型指定されたリソース クラスです。文字列を検索したり、ローカライズしたりするためなどのメソッドを提供します。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen をもう一度実行するか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MELDARIA.D2K.Data.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドし、
        ///   現在のスレッドの CurrentUICulture プロパティをすべて
        ///   使用してリソースを検索します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AdvancedSetting {
            get {
                return ResourceManager.GetString("AdvancedSetting", resourceCulture);
            }
        }
        
        public static string AllMute {
            get {
                return ResourceManager.GetString("AllMute", resourceCulture);
            }
        }
        
        public static string AuxTCPPortNo {
            get {
                return ResourceManager.GetString("AuxTCPPortNo", resourceCulture);
            }
        }
        
        public static string Break {
            get {
                return ResourceManager.GetString("Break", resourceCulture);
            }
        }
        
        public static string BU_BACKUPDATA_A {
            get {
                return ResourceManager.GetString("BU_BACKUPDATA_A", resourceCulture);
            }
        }
        
        public static string BU_CONFIRM {
            get {
                return ResourceManager.GetString("BU_CONFIRM", resourceCulture);
            }
        }
        
        public static string BU_FIRMWARE_A {
            get {
                return ResourceManager.GetString("BU_FIRMWARE_A", resourceCulture);
            }
        }
        
        public static string BU_TEXT {
            get {
                return ResourceManager.GetString("BU_TEXT", resourceCulture);
            }
        }
        
        public static string C_Latch {
            get {
                return ResourceManager.GetString("C_Latch", resourceCulture);
            }
        }
        
        public static string C_Make {
            get {
                return ResourceManager.GetString("C_Make", resourceCulture);
            }
        }
        
        public static string C_Momentary {
            get {
                return ResourceManager.GetString("C_Momentary", resourceCulture);
            }
        }
        
        public static string C_Pulse {
            get {
                return ResourceManager.GetString("C_Pulse", resourceCulture);
            }
        }
        
        public static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        public static string CH_CHANNEL {
            get {
                return ResourceManager.GetString("CH_CHANNEL", resourceCulture);
            }
        }
        
        public static string CH_CHAREA {
            get {
                return ResourceManager.GetString("CH_CHAREA", resourceCulture);
            }
        }
        
        public static string CH_CONSOLESETTING {
            get {
                return ResourceManager.GetString("CH_CONSOLESETTING", resourceCulture);
            }
        }
        
        public static string CH_FADERKOBCOLOR {
            get {
                return ResourceManager.GetString("CH_FADERKOBCOLOR", resourceCulture);
            }
        }
        
        public static string CH_LEVELMETERPOS {
            get {
                return ResourceManager.GetString("CH_LEVELMETERPOS", resourceCulture);
            }
        }
        
        public static string CH_TITLE {
            get {
                return ResourceManager.GetString("CH_TITLE", resourceCulture);
            }
        }
        
        public static string CH_UNITID {
            get {
                return ResourceManager.GetString("CH_UNITID", resourceCulture);
            }
        }
        
        public static string CHANGE_FADERLAYER {
            get {
                return ResourceManager.GetString("CHANGE_FADERLAYER", resourceCulture);
            }
        }
        
        public static string CHANGESAFE_GROUP {
            get {
                return ResourceManager.GetString("CHANGESAFE_GROUP", resourceCulture);
            }
        }
        
        public static string ChannelOnOff {
            get {
                return ResourceManager.GetString("ChannelOnOff", resourceCulture);
            }
        }
        
        public static string COMM_EDITDATA {
            get {
                return ResourceManager.GetString("COMM_EDITDATA", resourceCulture);
            }
        }
        
        public static string COMM_MEMORY {
            get {
                return ResourceManager.GetString("COMM_MEMORY", resourceCulture);
            }
        }
        
        public static string COMM_NAME {
            get {
                return ResourceManager.GetString("COMM_NAME", resourceCulture);
            }
        }
        
        public static string COMM_UNIT {
            get {
                return ResourceManager.GetString("COMM_UNIT", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_CHECKING {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_CHECKING", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_CONFIGERROR {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_CONFIGERROR", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_DIFFERENT {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_DIFFERENT", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_DISCONNECTED {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_DISCONNECTED", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_DONE {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_DONE", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_Error {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_Error", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_NONE {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_NONE", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_Offline {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_Offline", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_OK {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_OK", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_Online {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_Online", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_Other {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_Other", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_RECONFIG {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_RECONFIG", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_RESTARTING {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_RESTARTING", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_UNITERROR {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_UNITERROR", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_UPDATING {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_UPDATING", resourceCulture);
            }
        }
        
        public static string CONNECTSTATUS_VERSIONERROR {
            get {
                return ResourceManager.GetString("CONNECTSTATUS_VERSIONERROR", resourceCulture);
            }
        }
        
        public static string ConsoleSwitch {
            get {
                return ResourceManager.GetString("ConsoleSwitch", resourceCulture);
            }
        }
        
        public static string ConsoleSwitch1 {
            get {
                return ResourceManager.GetString("ConsoleSwitch1", resourceCulture);
            }
        }
        
        public static string CROSSFADETIME {
            get {
                return ResourceManager.GetString("CROSSFADETIME", resourceCulture);
            }
        }
        
        public static string CROSSFADETIME_SEC {
            get {
                return ResourceManager.GetString("CROSSFADETIME_SEC", resourceCulture);
            }
        }
        
        public static string DELAY_CENTIGRADE_A {
            get {
                return ResourceManager.GetString("DELAY_CENTIGRADE_A", resourceCulture);
            }
        }
        
        public static string DELAY_DISTANCE {
            get {
                return ResourceManager.GetString("DELAY_DISTANCE", resourceCulture);
            }
        }
        
        public static string DELAY_FAHRENHEIT_A {
            get {
                return ResourceManager.GetString("DELAY_FAHRENHEIT_A", resourceCulture);
            }
        }
        
        public static string DELAY_FEET_A {
            get {
                return ResourceManager.GetString("DELAY_FEET_A", resourceCulture);
            }
        }
        
        public static string DELAY_INCH_A {
            get {
                return ResourceManager.GetString("DELAY_INCH_A", resourceCulture);
            }
        }
        
        public static string DELAY_METER_A {
            get {
                return ResourceManager.GetString("DELAY_METER_A", resourceCulture);
            }
        }
        
        public static string DELAY_TEMPERATURE {
            get {
                return ResourceManager.GetString("DELAY_TEMPERATURE", resourceCulture);
            }
        }
        
        public static string DIRECTION_MIXED {
            get {
                return ResourceManager.GetString("DIRECTION_MIXED", resourceCulture);
            }
        }
        
        public static string DIRECTION_NONE {
            get {
                return ResourceManager.GetString("DIRECTION_NONE", resourceCulture);
            }
        }
        
        public static string DIRECTION_PC_TO_SP {
            get {
                return ResourceManager.GetString("DIRECTION_PC_TO_SP", resourceCulture);
            }
        }
        
        public static string DIRECTION_SP_TO_PC {
            get {
                return ResourceManager.GetString("DIRECTION_SP_TO_PC", resourceCulture);
            }
        }
        
        public static string DOC_MES_AREYOUSURE_Q {
            get {
                return ResourceManager.GetString("DOC_MES_AREYOUSURE_Q", resourceCulture);
            }
        }
        
        public static string DOC_MES_DATAEDITING {
            get {
                return ResourceManager.GetString("DOC_MES_DATAEDITING", resourceCulture);
            }
        }
        
        public static string DOC_MES_FAILED_FILEOPEN {
            get {
                return ResourceManager.GetString("DOC_MES_FAILED_FILEOPEN", resourceCulture);
            }
        }
        
        public static string DOC_MES_IFNOSTORE {
            get {
                return ResourceManager.GetString("DOC_MES_IFNOSTORE", resourceCulture);
            }
        }
        
        public static string DOC_MES_NOTSUPPORTED_FILE {
            get {
                return ResourceManager.GetString("DOC_MES_NOTSUPPORTED_FILE", resourceCulture);
            }
        }
        
        public static string DOC_MES_SAVE_CHANGES_Q {
            get {
                return ResourceManager.GetString("DOC_MES_SAVE_CHANGES_Q", resourceCulture);
            }
        }
        
        public static string DOC_MES_STOREMEMORY {
            get {
                return ResourceManager.GetString("DOC_MES_STOREMEMORY", resourceCulture);
            }
        }
        
        public static string DOC_MES_STOREMEMORY_Q {
            get {
                return ResourceManager.GetString("DOC_MES_STOREMEMORY_Q", resourceCulture);
            }
        }
        
        public static string DOC_MES_TRASH_EDITINGDATA {
            get {
                return ResourceManager.GetString("DOC_MES_TRASH_EDITINGDATA", resourceCulture);
            }
        }
        
        public static string DOC_MES_WITHOUT_CHANGESAFE {
            get {
                return ResourceManager.GetString("DOC_MES_WITHOUT_CHANGESAFE", resourceCulture);
            }
        }
        
        public static string EDIT_CLEAR {
            get {
                return ResourceManager.GetString("EDIT_CLEAR", resourceCulture);
            }
        }
        
        public static string EDIT_COPY {
            get {
                return ResourceManager.GetString("EDIT_COPY", resourceCulture);
            }
        }
        
        public static string EDIT_PASTE {
            get {
                return ResourceManager.GetString("EDIT_PASTE", resourceCulture);
            }
        }
        
        public static string EQ_FINERESOLUTION {
            get {
                return ResourceManager.GetString("EQ_FINERESOLUTION", resourceCulture);
            }
        }
        
        public static string EQ_FREQ_SCALE {
            get {
                return ResourceManager.GetString("EQ_FREQ_SCALE", resourceCulture);
            }
        }
        
        public static string EQ_FREQUENCY {
            get {
                return ResourceManager.GetString("EQ_FREQUENCY", resourceCulture);
            }
        }
        
        public static string EQ_GAIN {
            get {
                return ResourceManager.GetString("EQ_GAIN", resourceCulture);
            }
        }
        
        public static string EQ_GAIN_SCALE {
            get {
                return ResourceManager.GetString("EQ_GAIN_SCALE", resourceCulture);
            }
        }
        
        public static string EQ_OPTION {
            get {
                return ResourceManager.GetString("EQ_OPTION", resourceCulture);
            }
        }
        
        public static string EQ_Q {
            get {
                return ResourceManager.GetString("EQ_Q", resourceCulture);
            }
        }
        
        public static string EQ_QOCTAVEBANDFRAC {
            get {
                return ResourceManager.GetString("EQ_QOCTAVEBANDFRAC", resourceCulture);
            }
        }
        
        public static string EQ_QOCTAVEBANDVALUE {
            get {
                return ResourceManager.GetString("EQ_QOCTAVEBANDVALUE", resourceCulture);
            }
        }
        
        public static string EQ_QVALUE {
            get {
                return ResourceManager.GetString("EQ_QVALUE", resourceCulture);
            }
        }
        
        public static string EQ_SCALE {
            get {
                return ResourceManager.GetString("EQ_SCALE", resourceCulture);
            }
        }
        
        public static string ErrorStatus {
            get {
                return ResourceManager.GetString("ErrorStatus", resourceCulture);
            }
        }
        
        public static string F_ExternalControlSwitch {
            get {
                return ResourceManager.GetString("F_ExternalControlSwitch", resourceCulture);
            }
        }
        
        public static string F_ExternalControlSwitch_A {
            get {
                return ResourceManager.GetString("F_ExternalControlSwitch_A", resourceCulture);
            }
        }
        
        public static string F_FaderLayer {
            get {
                return ResourceManager.GetString("F_FaderLayer", resourceCulture);
            }
        }
        
        public static string F_KeyLock {
            get {
                return ResourceManager.GetString("F_KeyLock", resourceCulture);
            }
        }
        
        public static string F_MemoryStore {
            get {
                return ResourceManager.GetString("F_MemoryStore", resourceCulture);
            }
        }
        
        public static string FADER_GRNEW_A {
            get {
                return ResourceManager.GetString("FADER_GRNEW_A", resourceCulture);
            }
        }
        
        public static string FADER_GRRELEASE_A {
            get {
                return ResourceManager.GetString("FADER_GRRELEASE_A", resourceCulture);
            }
        }
        
        public static string FADER_GRSET_A {
            get {
                return ResourceManager.GetString("FADER_GRSET_A", resourceCulture);
            }
        }
        
        public static string ID_CONSOLEID {
            get {
                return ResourceManager.GetString("ID_CONSOLEID", resourceCulture);
            }
        }
        
        public static string ID_CONSOLEID_SETTING {
            get {
                return ResourceManager.GetString("ID_CONSOLEID_SETTING", resourceCulture);
            }
        }
        
        public static string ID_CONSOLEIDSETTING {
            get {
                return ResourceManager.GetString("ID_CONSOLEIDSETTING", resourceCulture);
            }
        }
        
        public static string ID_MES_GETTINGID {
            get {
                return ResourceManager.GetString("ID_MES_GETTINGID", resourceCulture);
            }
        }
        
        public static string ID_MES_REDUNDANT_CONSOLEID {
            get {
                return ResourceManager.GetString("ID_MES_REDUNDANT_CONSOLEID", resourceCulture);
            }
        }
        
        public static string ID_MES_REDUNDANT_ID {
            get {
                return ResourceManager.GetString("ID_MES_REDUNDANT_ID", resourceCulture);
            }
        }
        
        public static string ID_MES_UNESTABLISHED_CONSOLEID {
            get {
                return ResourceManager.GetString("ID_MES_UNESTABLISHED_CONSOLEID", resourceCulture);
            }
        }
        
        public static string ID_UNESTABLISHED {
            get {
                return ResourceManager.GetString("ID_UNESTABLISHED", resourceCulture);
            }
        }
        
        public static string ID_UNITID {
            get {
                return ResourceManager.GetString("ID_UNITID", resourceCulture);
            }
        }
        
        public static string ID_UNITID_SETTING {
            get {
                return ResourceManager.GetString("ID_UNITID_SETTING", resourceCulture);
            }
        }
        
        public static string ID_UNITIDSETTING {
            get {
                return ResourceManager.GetString("ID_UNITIDSETTING", resourceCulture);
            }
        }
        
        public static string IDS_INFINITY {
            get {
                return ResourceManager.GetString("IDS_INFINITY", resourceCulture);
            }
        }
        
        public static string IDS_INFINITY_MIN {
            get {
                return ResourceManager.GetString("IDS_INFINITY_MIN", resourceCulture);
            }
        }
        
        public static string IMPORT {
            get {
                return ResourceManager.GetString("IMPORT", resourceCulture);
            }
        }
        
        public static string INCREMENTS {
            get {
                return ResourceManager.GetString("INCREMENTS", resourceCulture);
            }
        }
        
        public static string IP_ADD_TARGETUNIT {
            get {
                return ResourceManager.GetString("IP_ADD_TARGETUNIT", resourceCulture);
            }
        }
        
        public static string IP_COMMIT_IPSETTING_A {
            get {
                return ResourceManager.GetString("IP_COMMIT_IPSETTING_A", resourceCulture);
            }
        }
        
        public static string IP_CONNECTABLE {
            get {
                return ResourceManager.GetString("IP_CONNECTABLE", resourceCulture);
            }
        }
        
        public static string IP_DETECTIONUNIT {
            get {
                return ResourceManager.GetString("IP_DETECTIONUNIT", resourceCulture);
            }
        }
        
        public static string IP_ENABLE_DEFAULTGATEWAY {
            get {
                return ResourceManager.GetString("IP_ENABLE_DEFAULTGATEWAY", resourceCulture);
            }
        }
        
        public static string IP_IPSETTING {
            get {
                return ResourceManager.GetString("IP_IPSETTING", resourceCulture);
            }
        }
        
        public static string IP_MES_FAILDRESTARTUNIT {
            get {
                return ResourceManager.GetString("IP_MES_FAILDRESTARTUNIT", resourceCulture);
            }
        }
        
        public static string IP_MES_NONIC {
            get {
                return ResourceManager.GetString("IP_MES_NONIC", resourceCulture);
            }
        }
        
        public static string IP_MES_NOPROBLEM {
            get {
                return ResourceManager.GetString("IP_MES_NOPROBLEM", resourceCulture);
            }
        }
        
        public static string IP_MES_NOTFOUND_D2008SP {
            get {
                return ResourceManager.GetString("IP_MES_NOTFOUND_D2008SP", resourceCulture);
            }
        }
        
        public static string IP_MES_NOTFOUND_UNIT {
            get {
                return ResourceManager.GetString("IP_MES_NOTFOUND_UNIT", resourceCulture);
            }
        }
        
        public static string IP_MES_NOTSAMENETWORK {
            get {
                return ResourceManager.GetString("IP_MES_NOTSAMENETWORK", resourceCulture);
            }
        }
        
        public static string IP_MES_OLDVERSION {
            get {
                return ResourceManager.GetString("IP_MES_OLDVERSION", resourceCulture);
            }
        }
        
        public static string IP_MES_PC_IPCHOICE {
            get {
                return ResourceManager.GetString("IP_MES_PC_IPCHOICE", resourceCulture);
            }
        }
        
        public static string IP_MES_REDUNDANT_IP {
            get {
                return ResourceManager.GetString("IP_MES_REDUNDANT_IP", resourceCulture);
            }
        }
        
        public static string IP_MES_UNESTABLISHED {
            get {
                return ResourceManager.GetString("IP_MES_UNESTABLISHED", resourceCulture);
            }
        }
        
        public static string IP_MODIFY_IPSETTING_A {
            get {
                return ResourceManager.GetString("IP_MODIFY_IPSETTING_A", resourceCulture);
            }
        }
        
        public static string IP_PC_IP {
            get {
                return ResourceManager.GetString("IP_PC_IP", resourceCulture);
            }
        }
        
        public static string IP_PC_IPCHOICE {
            get {
                return ResourceManager.GetString("IP_PC_IPCHOICE", resourceCulture);
            }
        }
        
        public static string IP_UNCONNECTABLE {
            get {
                return ResourceManager.GetString("IP_UNCONNECTABLE", resourceCulture);
            }
        }
        
        public static string IP_UNESTABLISHED {
            get {
                return ResourceManager.GetString("IP_UNESTABLISHED", resourceCulture);
            }
        }
        
        public static string IP_UNITIP_SETTING {
            get {
                return ResourceManager.GetString("IP_UNITIP_SETTING", resourceCulture);
            }
        }
        
        public static string LEDControl {
            get {
                return ResourceManager.GetString("LEDControl", resourceCulture);
            }
        }
        
        public static string M_BOXPROTECT {
            get {
                return ResourceManager.GetString("M_BOXPROTECT", resourceCulture);
            }
        }
        
        public static string M_BP_High {
            get {
                return ResourceManager.GetString("M_BP_High", resourceCulture);
            }
        }
        
        public static string M_BP_Low {
            get {
                return ResourceManager.GetString("M_BP_Low", resourceCulture);
            }
        }
        
        public static string M_BP_Mid {
            get {
                return ResourceManager.GetString("M_BP_Mid", resourceCulture);
            }
        }
        
        public static string M_BP_Off {
            get {
                return ResourceManager.GetString("M_BP_Off", resourceCulture);
            }
        }
        
        public static string Make {
            get {
                return ResourceManager.GetString("Make", resourceCulture);
            }
        }
        
        public static string Memory {
            get {
                return ResourceManager.GetString("Memory", resourceCulture);
            }
        }
        
        public static string MEMORYNAMESETTING {
            get {
                return ResourceManager.GetString("MEMORYNAMESETTING", resourceCulture);
            }
        }
        
        public static string MEMORYSETTINGS {
            get {
                return ResourceManager.GetString("MEMORYSETTINGS", resourceCulture);
            }
        }
        
        public static string MES_ALERT_INVALIDLMPOS {
            get {
                return ResourceManager.GetString("MES_ALERT_INVALIDLMPOS", resourceCulture);
            }
        }
        
        public static string MES_ALERT_SAMECHANNNEL {
            get {
                return ResourceManager.GetString("MES_ALERT_SAMECHANNNEL", resourceCulture);
            }
        }
        
        public static string MES_CHECKINGCONNECT {
            get {
                return ResourceManager.GetString("MES_CHECKINGCONNECT", resourceCulture);
            }
        }
        
        public static string MES_CREATINGUNIT {
            get {
                return ResourceManager.GetString("MES_CREATINGUNIT", resourceCulture);
            }
        }
        
        public static string MES_DISCONNECTING {
            get {
                return ResourceManager.GetString("MES_DISCONNECTING", resourceCulture);
            }
        }
        
        public static string MES_EDITING {
            get {
                return ResourceManager.GetString("MES_EDITING", resourceCulture);
            }
        }
        
        public static string MES_FACTORYSHIPMENT {
            get {
                return ResourceManager.GetString("MES_FACTORYSHIPMENT", resourceCulture);
            }
        }
        
        public static string MES_GETTINGINFO {
            get {
                return ResourceManager.GetString("MES_GETTINGINFO", resourceCulture);
            }
        }
        
        public static string MES_IMPORTING {
            get {
                return ResourceManager.GetString("MES_IMPORTING", resourceCulture);
            }
        }
        
        public static string MES_INBACKUP {
            get {
                return ResourceManager.GetString("MES_INBACKUP", resourceCulture);
            }
        }
        
        public static string MES_INFIRMUPDATE {
            get {
                return ResourceManager.GetString("MES_INFIRMUPDATE", resourceCulture);
            }
        }
        
        public static string MES_INVALID_ID {
            get {
                return ResourceManager.GetString("MES_INVALID_ID", resourceCulture);
            }
        }
        
        public static string MES_INVALIDSTRING {
            get {
                return ResourceManager.GetString("MES_INVALIDSTRING", resourceCulture);
            }
        }
        
        public static string MES_INVALIDVALUE {
            get {
                return ResourceManager.GetString("MES_INVALIDVALUE", resourceCulture);
            }
        }
        
        public static string MES_NOTFOUND {
            get {
                return ResourceManager.GetString("MES_NOTFOUND", resourceCulture);
            }
        }
        
        public static string MES_NOWWORKING {
            get {
                return ResourceManager.GetString("MES_NOWWORKING", resourceCulture);
            }
        }
        
        public static string MES_READINGFILE {
            get {
                return ResourceManager.GetString("MES_READINGFILE", resourceCulture);
            }
        }
        
        public static string MES_READONLYFILE {
            get {
                return ResourceManager.GetString("MES_READONLYFILE", resourceCulture);
            }
        }
        
        public static string MES_RECONFIGURATIONUNIT {
            get {
                return ResourceManager.GetString("MES_RECONFIGURATIONUNIT", resourceCulture);
            }
        }
        
        public static string MES_RESTARTING {
            get {
                return ResourceManager.GetString("MES_RESTARTING", resourceCulture);
            }
        }
        
        public static string MES_SAVINGFILE {
            get {
                return ResourceManager.GetString("MES_SAVINGFILE", resourceCulture);
            }
        }
        
        public static string MES_SETTING_DISABLE {
            get {
                return ResourceManager.GetString("MES_SETTING_DISABLE", resourceCulture);
            }
        }
        
        public static string ModuleSwitching {
            get {
                return ResourceManager.GetString("ModuleSwitching", resourceCulture);
            }
        }
        
        public static string MON_DESTINATION {
            get {
                return ResourceManager.GetString("MON_DESTINATION", resourceCulture);
            }
        }
        
        public static string MonitorClear {
            get {
                return ResourceManager.GetString("MonitorClear", resourceCulture);
            }
        }
        
        public static string MV_CHANGE {
            get {
                return ResourceManager.GetString("MV_CHANGE", resourceCulture);
            }
        }
        
        public static string MV_STORE {
            get {
                return ResourceManager.GetString("MV_STORE", resourceCulture);
            }
        }
        
        public static string MV_TRASH {
            get {
                return ResourceManager.GetString("MV_TRASH", resourceCulture);
            }
        }
        
        public static string NAMES {
            get {
                return ResourceManager.GetString("NAMES", resourceCulture);
            }
        }
        
        public static string NO_A {
            get {
                return ResourceManager.GetString("NO_A", resourceCulture);
            }
        }
        
        public static string NOIPSETTING {
            get {
                return ResourceManager.GetString("NOIPSETTING", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NW_ABORT {
            get {
                return ResourceManager.GetString("NW_ABORT", resourceCulture);
            }
        }
        
        public static string NW_ABORT_A {
            get {
                return ResourceManager.GetString("NW_ABORT_A", resourceCulture);
            }
        }
        
        public static string NW_ADD_A {
            get {
                return ResourceManager.GetString("NW_ADD_A", resourceCulture);
            }
        }
        
        public static string NW_BULK_RX {
            get {
                return ResourceManager.GetString("NW_BULK_RX", resourceCulture);
            }
        }
        
        public static string NW_CONFIRMCONNECTION {
            get {
                return ResourceManager.GetString("NW_CONFIRMCONNECTION", resourceCulture);
            }
        }
        
        public static string NW_CONNECTCONFIG {
            get {
                return ResourceManager.GetString("NW_CONNECTCONFIG", resourceCulture);
            }
        }
        
        public static string NW_CONTROLLABLE_UNIT {
            get {
                return ResourceManager.GetString("NW_CONTROLLABLE_UNIT", resourceCulture);
            }
        }
        
        public static string NW_FOUNDUNIT {
            get {
                return ResourceManager.GetString("NW_FOUNDUNIT", resourceCulture);
            }
        }
        
        public static string NW_IPADDRESS {
            get {
                return ResourceManager.GetString("NW_IPADDRESS", resourceCulture);
            }
        }
        
        public static string NW_MES_NODEVICE {
            get {
                return ResourceManager.GetString("NW_MES_NODEVICE", resourceCulture);
            }
        }
        
        public static string NW_MODIFY_CONSOLEID_A {
            get {
                return ResourceManager.GetString("NW_MODIFY_CONSOLEID_A", resourceCulture);
            }
        }
        
        public static string NW_MODIFY_UNITID_A {
            get {
                return ResourceManager.GetString("NW_MODIFY_UNITID_A", resourceCulture);
            }
        }
        
        public static string NW_PRODUCTNAME {
            get {
                return ResourceManager.GetString("NW_PRODUCTNAME", resourceCulture);
            }
        }
        
        public static string NW_REFRESH_A {
            get {
                return ResourceManager.GetString("NW_REFRESH_A", resourceCulture);
            }
        }
        
        public static string NW_REMOVE_A {
            get {
                return ResourceManager.GetString("NW_REMOVE_A", resourceCulture);
            }
        }
        
        public static string NW_SKIPCONFIRM {
            get {
                return ResourceManager.GetString("NW_SKIPCONFIRM", resourceCulture);
            }
        }
        
        public static string NW_START_A {
            get {
                return ResourceManager.GetString("NW_START_A", resourceCulture);
            }
        }
        
        public static string NW_STATUS {
            get {
                return ResourceManager.GetString("NW_STATUS", resourceCulture);
            }
        }
        
        public static string NW_UNCONTROLLABLE_UNIT {
            get {
                return ResourceManager.GetString("NW_UNCONTROLLABLE_UNIT", resourceCulture);
            }
        }
        
        public static string NW_UNITID {
            get {
                return ResourceManager.GetString("NW_UNITID", resourceCulture);
            }
        }
        
        public static string NW_UNITTYPE {
            get {
                return ResourceManager.GetString("NW_UNITTYPE", resourceCulture);
            }
        }
        
        public static string NW_VERSION {
            get {
                return ResourceManager.GetString("NW_VERSION", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        public static string OPTION_A {
            get {
                return ResourceManager.GetString("OPTION_A", resourceCulture);
            }
        }
        
        public static string SCALE {
            get {
                return ResourceManager.GetString("SCALE", resourceCulture);
            }
        }
        
        public static string SLOT_INFO {
            get {
                return ResourceManager.GetString("SLOT_INFO", resourceCulture);
            }
        }
        
        public static string SLOT_M_ACTION_TEXT {
            get {
                return ResourceManager.GetString("SLOT_M_ACTION_TEXT", resourceCulture);
            }
        }
        
        public static string SLOT_M_CONTINUE_TEXT {
            get {
                return ResourceManager.GetString("SLOT_M_CONTINUE_TEXT", resourceCulture);
            }
        }
        
        public static string SLOT_M_DIFFERENT_TEXT {
            get {
                return ResourceManager.GetString("SLOT_M_DIFFERENT_TEXT", resourceCulture);
            }
        }
        
        public static string SLOT_M_SETTING {
            get {
                return ResourceManager.GetString("SLOT_M_SETTING", resourceCulture);
            }
        }
        
        public static string SLOT_M_SETTING_TEXT {
            get {
                return ResourceManager.GetString("SLOT_M_SETTING_TEXT", resourceCulture);
            }
        }
        
        public static string SLOT_M_STATUS {
            get {
                return ResourceManager.GetString("SLOT_M_STATUS", resourceCulture);
            }
        }
        
        public static string SLOT_M_STATUS_TEXT {
            get {
                return ResourceManager.GetString("SLOT_M_STATUS_TEXT", resourceCulture);
            }
        }
        
        public static string SLOT_NO {
            get {
                return ResourceManager.GetString("SLOT_NO", resourceCulture);
            }
        }
        
        public static string SLOT_PCID {
            get {
                return ResourceManager.GetString("SLOT_PCID", resourceCulture);
            }
        }
        
        public static string SVD_MES_InvalidValue {
            get {
                return ResourceManager.GetString("SVD_MES_InvalidValue", resourceCulture);
            }
        }
        
        public static string SVD_MES_MaxValue {
            get {
                return ResourceManager.GetString("SVD_MES_MaxValue", resourceCulture);
            }
        }
        
        public static string SVD_MES_MinValue {
            get {
                return ResourceManager.GetString("SVD_MES_MinValue", resourceCulture);
            }
        }
        
        public static string SVD_MES_NoValue {
            get {
                return ResourceManager.GetString("SVD_MES_NoValue", resourceCulture);
            }
        }
        
        public static string SYNC_BYCONSOLE {
            get {
                return ResourceManager.GetString("SYNC_BYCONSOLE", resourceCulture);
            }
        }
        
        public static string SYNC_CHECK_PC {
            get {
                return ResourceManager.GetString("SYNC_CHECK_PC", resourceCulture);
            }
        }
        
        public static string SYNC_CHECK_UNIT {
            get {
                return ResourceManager.GetString("SYNC_CHECK_UNIT", resourceCulture);
            }
        }
        
        public static string SYNC_COMMUNICATION {
            get {
                return ResourceManager.GetString("SYNC_COMMUNICATION", resourceCulture);
            }
        }
        
        public static string SYNC_COMPLETED {
            get {
                return ResourceManager.GetString("SYNC_COMPLETED", resourceCulture);
            }
        }
        
        public static string SYNC_DATE_PC {
            get {
                return ResourceManager.GetString("SYNC_DATE_PC", resourceCulture);
            }
        }
        
        public static string SYNC_DATE_UNIT {
            get {
                return ResourceManager.GetString("SYNC_DATE_UNIT", resourceCulture);
            }
        }
        
        public static string SYNC_DETAIL {
            get {
                return ResourceManager.GetString("SYNC_DETAIL", resourceCulture);
            }
        }
        
        public static string SYNC_DIRECTION {
            get {
                return ResourceManager.GetString("SYNC_DIRECTION", resourceCulture);
            }
        }
        
        public static string SYNC_HYPHEN {
            get {
                return ResourceManager.GetString("SYNC_HYPHEN", resourceCulture);
            }
        }
        
        public static string SYNC_ITEM {
            get {
                return ResourceManager.GetString("SYNC_ITEM", resourceCulture);
            }
        }
        
        public static string SYNC_MES_FIREWALLERROR {
            get {
                return ResourceManager.GetString("SYNC_MES_FIREWALLERROR", resourceCulture);
            }
        }
        
        public static string SYNC_MES_NETWORKERROR {
            get {
                return ResourceManager.GetString("SYNC_MES_NETWORKERROR", resourceCulture);
            }
        }
        
        public static string SYNC_MES_PRECONDITIONERROR {
            get {
                return ResourceManager.GetString("SYNC_MES_PRECONDITIONERROR", resourceCulture);
            }
        }
        
        public static string SYNC_MES_STOPCONNECT {
            get {
                return ResourceManager.GetString("SYNC_MES_STOPCONNECT", resourceCulture);
            }
        }
        
        public static string SYNC_PROGRESS {
            get {
                return ResourceManager.GetString("SYNC_PROGRESS", resourceCulture);
            }
        }
        
        public static string SYNC_STATUS {
            get {
                return ResourceManager.GetString("SYNC_STATUS", resourceCulture);
            }
        }
        
        public static string SYNC_UNITNO_ALLMEMORY {
            get {
                return ResourceManager.GetString("SYNC_UNITNO_ALLMEMORY", resourceCulture);
            }
        }
        
        public static string SYNC_UNITNO_EDITDATA {
            get {
                return ResourceManager.GetString("SYNC_UNITNO_EDITDATA", resourceCulture);
            }
        }
        
        public static string SYNC_UNITNO_MEMORY {
            get {
                return ResourceManager.GetString("SYNC_UNITNO_MEMORY", resourceCulture);
            }
        }
        
        public static string SYNC_UNITNO_NAME {
            get {
                return ResourceManager.GetString("SYNC_UNITNO_NAME", resourceCulture);
            }
        }
        
        public static string SYNC_UPDATE {
            get {
                return ResourceManager.GetString("SYNC_UPDATE", resourceCulture);
            }
        }
        
        public static string ThroughOut {
            get {
                return ResourceManager.GetString("ThroughOut", resourceCulture);
            }
        }
        
        public static string VER_BACKUP_DATA {
            get {
                return ResourceManager.GetString("VER_BACKUP_DATA", resourceCulture);
            }
        }
        
        public static string VER_BACKUP_MEMORY {
            get {
                return ResourceManager.GetString("VER_BACKUP_MEMORY", resourceCulture);
            }
        }
        
        public static string VER_BACKUP_OPTIONS {
            get {
                return ResourceManager.GetString("VER_BACKUP_OPTIONS", resourceCulture);
            }
        }
        
        public static string VER_CHECK_FIRMWAREVERSION {
            get {
                return ResourceManager.GetString("VER_CHECK_FIRMWAREVERSION", resourceCulture);
            }
        }
        
        public static string VER_D2008SP {
            get {
                return ResourceManager.GetString("VER_D2008SP", resourceCulture);
            }
        }
        
        public static string VER_MES_COMPLETE_BACKUP {
            get {
                return ResourceManager.GetString("VER_MES_COMPLETE_BACKUP", resourceCulture);
            }
        }
        
        public static string VER_MES_COMPLETED {
            get {
                return ResourceManager.GetString("VER_MES_COMPLETED", resourceCulture);
            }
        }
        
        public static string VER_MES_CONTROLLABLE_ALL {
            get {
                return ResourceManager.GetString("VER_MES_CONTROLLABLE_ALL", resourceCulture);
            }
        }
        
        public static string VER_MES_GETTINGVERSION {
            get {
                return ResourceManager.GetString("VER_MES_GETTINGVERSION", resourceCulture);
            }
        }
        
        public static string VER_MES_LASTPROCESS {
            get {
                return ResourceManager.GetString("VER_MES_LASTPROCESS", resourceCulture);
            }
        }
        
        public static string VER_MES_NOREPLY {
            get {
                return ResourceManager.GetString("VER_MES_NOREPLY", resourceCulture);
            }
        }
        
        public static string VER_MES_RESTARTING {
            get {
                return ResourceManager.GetString("VER_MES_RESTARTING", resourceCulture);
            }
        }
        
        public static string VER_MES_UNSUPPORTED_FIRMWARE {
            get {
                return ResourceManager.GetString("VER_MES_UNSUPPORTED_FIRMWARE", resourceCulture);
            }
        }
        
        public static string VER_MES_UPDATE_FIRMWARE {
            get {
                return ResourceManager.GetString("VER_MES_UPDATE_FIRMWARE", resourceCulture);
            }
        }
        
        public static string VER_RESORE_OPTIONS {
            get {
                return ResourceManager.GetString("VER_RESORE_OPTIONS", resourceCulture);
            }
        }
        
        public static string VER_RESTORE_MEMORY {
            get {
                return ResourceManager.GetString("VER_RESTORE_MEMORY", resourceCulture);
            }
        }
        
        public static string VER_RESTORE_SYSTTEM {
            get {
                return ResourceManager.GetString("VER_RESTORE_SYSTTEM", resourceCulture);
            }
        }
        
        public static string VolumeDown {
            get {
                return ResourceManager.GetString("VolumeDown", resourceCulture);
            }
        }
        
        public static string VolumeUp {
            get {
                return ResourceManager.GetString("VolumeUp", resourceCulture);
            }
        }
        
        public static string YES_A {
            get {
                return ResourceManager.GetString("YES_A", resourceCulture);
            }
        }
    }
}
