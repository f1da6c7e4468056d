/*
 * Builds the version window text from the executing assembly's file version, formatted into the
 * DialogVersionInfomationText resource string.
 */
using System.Diagnostics;
using System.Reflection;
using MELDARIA.ALControl.Infrastructure.Properties;
using System.Windows;

namespace MELDARIA.ALControl.Views.Dialogs
{
    public sealed partial class VersionInfomationDialog : Window
    {
        public VersionInfomationDialog()
        {
            InitializeComponent();

            // バージョン情報を出力する
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string versionInfoString = string.Format("{0}.{1}.{2}", info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
            // The resource string must contain a {0} placeholder to receive the version.
            m_tbMessage.Text = string.Format(UIResources.DialogVersionInfomationText, versionInfoString);
        }


    }
}
