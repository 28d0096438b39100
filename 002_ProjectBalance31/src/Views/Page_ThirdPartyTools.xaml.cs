/*
 * Starts an external tool from a ThirdPartyTool folder when its button is clicked. If the file is
 * not there, it shows a message instead.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_ThirdPartyTools.xaml 的交互逻辑
    /// </summary>
    public partial class Page_ThirdPartyTools : UserControl
    {
        public Page_ThirdPartyTools()
        {
            InitializeComponent();
        }

        private void btnEplLable_Click(object sender, RoutedEventArgs e)
        {
            // Environment.CurrentDirectory is the process working directory, which may differ from
            // the program's own folder, and the tool's file name comes from
            // EntryPoint.ThridToolName.
            var fileName = Environment.CurrentDirectory + @"\ThirdPartyTool\" + EntryPoint.ThridToolName;
            if (File.Exists(fileName))
            {
                // Disposing releases this process object's handle; the started tool keeps running.
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = fileName;
                    p.Start();
                }
            }
            else
            { 
                // The resource string is a format string, and its {0} is filled with the full path
                // that was checked.
                MessageBox.Show(string.Format(App.Current.Resources["msg_ThirdPartyTools_FileNoExist"].ToString(), fileName));
            }
        }
    }
}
