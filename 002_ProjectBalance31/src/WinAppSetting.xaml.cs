/*
 * Runs the settings window, which edits the application's settings and language choice through a
 * view model stored in EntryPoint.vmAppSetting. On load it builds a four-tab menu, fills the
 * language list from the .xaml files in the I18R folder under the current directory, and binds the
 * window to the view model. Choosing a tab hides the page of the tab being left and shows the new
 * one. Saving writes the edited settings back to EntryPoint.AppSetting, stores them, stores the
 * language when one is selected, and closes the window.
 */
using CommonUtility;
using Entity;
using ProjectBalance31.Models;
using ProjectBalance31.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Yaohua.MUI.Windows.Controls;

namespace ProjectBalance31
{
    /// <summary>
    /// WinAppSetting.xaml 的交互逻辑
    /// </summary>
    public partial class WinAppSetting : ModernWindow
    {
        /// <summary>
        /// Maps a language code taken from a resource file name to the name shown in the list.
        /// LanguageInit shows a code that is not a key here as the code itself.
        /// </summary>
        Dictionary<string, string> _langShow = new Dictionary<string, string>();
        public WinAppSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 移动窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WinTitle_MouseDown(object sender, MouseButtonEventArgs e) { if (e.ChangedButton == MouseButton.Left) this.DragMove(); }

        /// <summary>
        /// The order matters: the display-name table must be filled, and Languages must exist with
        /// LangSelectedIndex at -1, before LanguageInit adds items and picks the current one.
        /// DataContext is set last. Each tab's idx matches the case numbers in
        /// Lst_subPageMenu_SelectionChanged.
        /// </summary>
        private void ModernWindow_Loaded(object sender, RoutedEventArgs e) {
            DictLangInit();
            EntryPoint.vmAppSetting = new WinAppSettingViewModel();
            EntryPoint.vmAppSetting.TabAll = new ObservableCollection<ToolbarItem>() {
                new ToolbarItem(){ funcName = Application.Current.Resources["appSettingMenu_Server"].ToString(), idx = 0},
                new ToolbarItem(){ funcName = Application.Current.Resources["appSettingMenu_Header"].ToString(), idx = 1},
                new ToolbarItem(){ funcName ="Language", idx=2},
                new ToolbarItem(){ funcName = Application.Current.Resources["appSettingMenu_About"].ToString(), idx = 3}};
            EntryPoint.vmAppSetting.TabSelectedIndex = 0;
            EntryPoint.vmAppSetting.AppSetting = EntryPoint.AppSetting.Copy<ConfigSets>();
            EntryPoint.vmAppSetting.LangSelectedIndex = -1;
            EntryPoint.vmAppSetting.Languages = new ObservableCollection<LanguageInfo>();
            LanguageInit();
            this.DataContext = EntryPoint.vmAppSetting;
        }

        /// <summary>
        /// RemovedItems is empty on the first selection, so only the new page is shown then. The
        /// About tab (idx 3) is the only tab that hides the save button, and leaving it shows the
        /// button again.
        /// </summary>
        private void Lst_subPageMenu_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            if (e.RemovedItems.Count != 0) {
                switch ((e.RemovedItems[0] as ToolbarItem).idx) {
                    case 0: page_settingHttpServer.Visibility = Visibility.Hidden; break;
                    case 1: page_settingRecordView.Visibility = Visibility.Hidden; break;
                    case 2: page_settingLanguage.Visibility = Visibility.Hidden; break;
                    case 3: page_about.Visibility = Visibility.Hidden;
                        btnSaveConfig.Visibility = Visibility.Visible; break;
                }
            }
            switch ((e.AddedItems[0] as ToolbarItem).idx) {
                case 0: page_settingHttpServer.Visibility = Visibility.Visible; break;
                case 1: page_settingRecordView.Visibility = Visibility.Visible; break;
                case 2: page_settingLanguage.Visibility = Visibility.Visible; break;
                case 3: page_about.Visibility = Visibility.Visible;
                    btnSaveConfig.Visibility = Visibility.Hidden; break;
            }
        }

        /// <summary>
        /// The window edits the result of Copy, and this handler copies it back to
        /// EntryPoint.AppSetting. The language is saved only when LangSelectedIndex is above -1,
        /// which happens when LanguageInit matched the current language or the user picked one.
        /// </summary>
        private void BtnSaveConfig_Click(object sender, RoutedEventArgs e) {
            EntryPoint.AppSetting = EntryPoint.vmAppSetting.AppSetting.Copy<ConfigSets>();
            EntryPoint.ConfigSave();
            if (EntryPoint.vmAppSetting.LangSelectedIndex > -1)
                EntryPoint.LanguageSave();
            this.Close();
        }

        private void LanguageInit()
        {
            string[] files = Directory.GetFiles(Environment.CurrentDirectory + "\\I18R", "*.xaml");
            if (files != null && files.Length > 0) {
                for (int i = 0, j = files.Length; i < j; i++) {
                    // Every occurrence of "xaml", "StringResource" and "." is removed from the
                    // file name. StringResource.fr.xaml gives fr, and StringResource.xaml gives an
                    // empty string that the next line turns into the English code.
                    string tmp = new FileInfo(files[i]).Name.Replace("xaml", string.Empty).Replace("StringResource", string.Empty).Replace(".", string.Empty);
                    string langName = string.IsNullOrWhiteSpace(tmp) ? EntryPoint.EnglishCode : tmp;
                    // A language with no display name here is shown by its code.
                    EntryPoint.vmAppSetting.Languages.Add(new LanguageInfo() { Code = langName , UIName = _langShow.ContainsKey(langName) ? _langShow[langName] : langName, FilePath=files[i]});
                    // Each file adds exactly one item, in file order, so i is that item's position
                    // in Languages. If several files give the current code, the last one is
                    // selected.
                    if (EntryPoint.CurrentLanguage.Code == langName)
                        EntryPoint.vmAppSetting.LangSelectedIndex = i;
                }
            }
        }

        private void DictLangInit()
        {
            // Clearing first keeps Add from throwing on a duplicate key if this runs again on the
            // same window.
            _langShow.Clear();
            _langShow.Add(EntryPoint.EnglishCode, "English");
            _langShow.Add(EntryPoint.SimplifiedChineseCode, "中文(简体)");
        }

    }
}
