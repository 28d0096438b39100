/*
 * Lets the user build, edit and convert the item table of a device configuration in one of two
 * layouts, kept in the shared view model's ContentType: customer (0, code and name per item) or
 * product (1, eight values per item). The rows live in EntryPoint.vmDeviceIniFile.IniData, which
 * UserControl_Loaded creates fresh and the buttons fill from an ini file, from an Excel sheet,
 * from a requested count of blank rows, or by single adds and removes. UpdateHeader has to run
 * whenever ContentType or the language changes, because it sets both the HeaderSetting texts and
 * the _headerDict titles that the Excel export uses. Saving to ini first checks the rows with
 * CheckInput, then writes one section per row, named by prefix and itemIndex, into a file with the
 * fixed name of the current layout.
 */
using CommonUtility;
using Entity;
using Microsoft.Win32;
using ProjectBalance31.Event;
using ProjectBalance31.Helper;
using ProjectBalance31.Models;
using ProjectBalance31.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_DeviceIniFile.xaml 的交互逻辑
    /// </summary>
    public partial class Page_DeviceIniFile : UserControl
    {
        /// <summary>
        /// 保存用户ini文件名
        /// </summary>
        private const string iniFileNameCustomer = "A31configCustomer.ini";
        /// <summary>
        /// Key written with the value "0" into the General section when a customer file is
        /// exported; product exports write no General section.
        /// </summary>
        private const string keyGeneralCustomer = "currentCustomerNumIndex";

        /// <summary>
        /// 保存产品ini文件名
        /// </summary>
        private const string iniFileNameProduct = "A31config.ini";
        private const string keyGeneralProduct = "currentProductNumIndex";

        //ini标题
        private string titShowCustomer = string.Empty;
        /// <summary>
        /// Prefixes put before the item index to form each row's display title and the row name
        /// shown in validation messages; with empty prefixes the title is just the number, e.g.
        /// "3".
        /// </summary>
        private string titShowProduct = string.Empty;

        /// <summary>
        /// Section name prefixes in the ini file: row n lives in section "customer" + n or
        /// "product" + n, for example product12. The ini load also searches the raw file text for
        /// these names to tell the two layouts apart.
        /// </summary>
        private const string titleCustomer = "customer";
        private const string titleProduct = "product";

        /// <summary>
        /// Section that holds the customer file's general key, separate from the numbered item
        /// sections.
        /// </summary>
        private const string sectionIndex = "General";

        /// <summary>
        /// Key names inside each item section. Several of them (code, lower, upper, tare,
        /// pieceWeight) also serve as DeviceIniItem property names when UpdateHeader fills
        /// _headerDict.
        /// </summary>
        private const string keyCode = "code";
        private const string keyName = "name";
        private const string keyLower = "lower";
        private const string keyUpper = "upper";
        private const string keyTare = "tare";
        private const string keyPieceWeight = "pieceWeight";
        private const string keyType = "type";
        private const string keySpecification = "specification";

        /// <summary>
        /// Built in UserControl_Loaded with an empty path; SetPath must be called before each read
        /// or write, which BtnOpenFile_Click and OutputFile do.
        /// </summary>
        private IniFileHelper iniFileHelper;
        /// <summary>
        /// Created for a single import or export, then disposed and set back to null straight
        /// after, so no helper is kept between clicks.
        /// </summary>
        private NPOIExcelHelper excelHelper;

        /// <summary>
        /// Maps DeviceIniItem property names to localized column titles; UpdateHeader rebuilds it
        /// for the current layout and BtnSaveExcel_Click passes it to the table conversion as the
        /// column titles.
        /// </summary>
        private Dictionary<string, string> _headerDict = new Dictionary<string, string>();

        public Page_DeviceIniFile()
        {
            InitializeComponent();

            // Re-reads every header text when the application language changes, so HeaderSetting
            // and _headerDict carry the new language's texts.
            EntryPoint.LanguageChangedEvent += new OperLanguageChangedEvent(App_LanguageChangedEvent);
        }

        void App_LanguageChangedEvent(object sender, LanguageInfo e)
        {
            UpdateHeader();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each load replaces the shared view model, so rows from an earlier visit are dropped;
            // the page starts in product layout (ContentType 1) with an empty list.
            EntryPoint.vmDeviceIniFile = new Page_DeviceIniFileViewModel();

            EntryPoint.vmDeviceIniFile.InitType = 0;
            EntryPoint.vmDeviceIniFile.ContentType = 1;                                 //0顾客秤,1产品秤
            EntryPoint.vmDeviceIniFile.InitCount = 1;
            EntryPoint.vmDeviceIniFile.FilePathLoad = string.Empty;
            EntryPoint.vmDeviceIniFile.IniData = new System.Collections.ObjectModel.ObservableCollection<DeviceIniItem>();
            EntryPoint.vmDeviceIniFile.HeaderSetting = new DataGridHead_Record();

            // UpdateHeader returns at once while HeaderSetting is null, so it must run after
            // HeaderSetting is assigned above, or the headers stay unset.
            UpdateHeader();

            this.DataContext = EntryPoint.vmDeviceIniFile;

            iniFileHelper = new IniFileHelper(string.Empty);
        }

        private void BtnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            string filePath = string.Empty;
            OpenFileDialog openFileDlg = new OpenFileDialog();
            // The extension of the chosen file decides the branch below, not the filter: .ini is
            // parsed as a device file, and any other extension is read as Excel.
            openFileDlg.Filter = "Excel文件|*.xls;*.xlsx|仪表配置文件|*.ini";
            openFileDlg.InitialDirectory = Environment.CurrentDirectory;

            if (openFileDlg.ShowDialog() == true)
            {
                filePath = openFileDlg.FileName;
            }

            // Cancelling the dialog leaves filePath empty and ends the handler without touching
            // the current rows.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            var fileInfo = new FileInfo(filePath);
            if (fileInfo.Extension.ToLower()==".ini")
            {
                EntryPoint.vmDeviceIniFile.FilePathLoad = openFileDlg.FileName;
                string strFile = File.ReadAllText(openFileDlg.FileName);
                bool isCustomer = true;
                int i = 0;
                // Counts consecutive sections with a plain text search: with customer1 to
                // customer3 present and customer4 absent, i ends at 3. Numbering has to start at 1
                // with no gaps, since a file holding customer1, customer2 and customer4 yields
                // only 2 rows.
                while (strFile.Contains(string.Format("{0}{1}", titleCustomer, i + 1)))
                {
                    i++;
                }

                // No customer section means product layout; if there is no product1 text either, i
                // stays 0 and the file loads as an empty product table.
                if (i == 0)
                {
                    isCustomer = false;
                    while (strFile.Contains(string.Format("{0}{1}", titleProduct, i + 1)))
                    {
                        i++;
                    }
                }

                // ContentType 0 means customer and 1 means product.
                EntryPoint.vmDeviceIniFile.ContentType = isCustomer ? 0 : 1;
                // The headers and the export titles follow the file's layout.
                UpdateHeader();
                if (EntryPoint.vmDeviceIniFile.IniData == null)
                {
                    EntryPoint.vmDeviceIniFile.IniData = new System.Collections.ObjectModel.ObservableCollection<DeviceIniItem>();
                }
                // Clearing before filling makes a new load replace the rows instead of appending
                // to them.
                EntryPoint.vmDeviceIniFile.IniData.Clear();

                // Points the shared helper at the chosen file; OutputFile later moves it to the
                // export path.
                this.iniFileHelper.SetPath(openFileDlg.FileName);
                int nCount = i;
                // Customer sections are read for code and name only, product sections for all
                // eight keys. Values read from ini go into the *_Output properties, while the
                // Excel branch fills the *_Show ones.
                if (EntryPoint.vmDeviceIniFile.ContentType == 0)
                {
                    for (i = 0; i < nCount; i++)
                    {
                        var info = new DeviceIniItem();
                        info.itemIndex = i + 1;
                        info.itemTitle_Show = titShowCustomer + info.itemIndex.ToString();
                        info.code = iniFileHelper.IniReadvalue(titleCustomer + info.itemIndex.ToString(), keyCode);
                        info.name_Output = iniFileHelper.IniReadvalue(titleCustomer + info.itemIndex.ToString(), keyName);

                        EntryPoint.vmDeviceIniFile.IniData.Add(info);
                    }
                }
                else
                {
                    for (i = 0; i < nCount; i++)
                    {
                        var info = new DeviceIniItem();
                        info.itemIndex = i + 1;
                        info.itemTitle_Show = titShowProduct + info.itemIndex.ToString();
                        info.code = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keyCode);
                        info.name_Output = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keyName);
                        info.lower = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keyLower);
                        info.upper = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keyUpper);
                        info.tare = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keyTare);
                        info.pieceWeight = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keyPieceWeight);
                        info.type_Output = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keyType);
                        info.specification_Output = iniFileHelper.IniReadvalue(titleProduct + info.itemIndex.ToString(), keySpecification);

                        EntryPoint.vmDeviceIniFile.IniData.Add(info);
                    }
                }
            }
            else
            {
                // Excel input is always treated as product layout; a customer table cannot be
                // loaded from a sheet.
                EntryPoint.vmDeviceIniFile.ContentType = 1;
                UpdateHeader();
                if (EntryPoint.vmDeviceIniFile.IniData==null)
                {
                    EntryPoint.vmDeviceIniFile.IniData = new System.Collections.ObjectModel.ObservableCollection<DeviceIniItem>();
                }
                EntryPoint.vmDeviceIniFile.IniData.Clear();

                excelHelper = new NPOIExcelHelper(filePath);
                // Only the sheet named sheet1 is read; a null table leaves the list empty.
                DataTable dt = excelHelper.ExcelToDataTable("sheet1", true);
                excelHelper.Dispose();
                excelHelper = null;
               
                if (dt != null && dt.Rows != null)
                {
                    // Columns are read by position (index, code, name, lower, upper, tare, type,
                    // pieceWeight, specification), the same order in which UpdateHeader adds the
                    // product headers, so the sheet must have at least nine columns.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        var info = new DeviceIniItem();
                        // The index comes from column 0; a row whose first cell is blank or not an
                        // integer is skipped. It is kept as given, so a sheet numbered 1, 2, 5
                        // exports sections product1, product2 and product5.
                        int itemIndex;
                        if (!Int32.TryParse(dt.Rows[i].ItemArray[0].ToString(), out itemIndex)) continue;
                        info.itemIndex = itemIndex;
                        info.itemTitle_Show = titShowProduct + info.itemIndex.ToString();
                        info.code = dt.Rows[i].ItemArray[1].ToString();
                        info.name_Show = dt.Rows[i].ItemArray[2].ToString();
                        info.lower = dt.Rows[i].ItemArray[3].ToString();
                        info.upper = dt.Rows[i].ItemArray[4].ToString();
                        info.tare = dt.Rows[i].ItemArray[5].ToString();
                        info.type_Show = dt.Rows[i].ItemArray[6].ToString();
                        info.pieceWeight = dt.Rows[i].ItemArray[7].ToString();
                        info.specification_Show = dt.Rows[i].ItemArray[8].ToString();

                        EntryPoint.vmDeviceIniFile.IniData.Add(info);
                    }
                }
            }
        }

        /// <summary>
        /// 显示新建参数面板
        /// </summary>
        private void BtnNewIni_Click(object sender, RoutedEventArgs e)
        {
            // Shows the panel where the row count for a new table is entered; BtnLvCreate_Click
            // closes it on success and BtnHideNewParam_Click closes it on request.
            if (gridNewParam.Visibility != System.Windows.Visibility.Visible)
            {
                gridNewParam.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void BtnSaveExcel_Click(object sender, RoutedEventArgs e)
        {
            // A missing or empty list exports nothing, and the user is told there is nothing to
            // save.
            if (EntryPoint.vmDeviceIniFile.IniData == null || EntryPoint.vmDeviceIniFile.IniData.Count < 1)
            {
                MessageBox.Show(App.Current.Resources["msg_winDeviceIniEdit_Save_NoNeed"].ToString());
                return;
            }

            string filePath = string.Empty;
             SaveFileDialog saveFileDlg = new SaveFileDialog();
             saveFileDlg.InitialDirectory = Environment.CurrentDirectory;
             saveFileDlg.RestoreDirectory = true;
             saveFileDlg.Filter = "Excel文件|*.xls;*.xlsx";
             saveFileDlg.DefaultExt = "xls";
            if (saveFileDlg.ShowDialog() == true)
            {
                filePath = saveFileDlg.FileName;
            }
            if (string.IsNullOrWhiteSpace(filePath)) { return; }

            excelHelper = new NPOIExcelHelper(filePath);
            // The rows become a table titled through _headerDict, so the column titles match the
            // current layout and language; a return value of -1 from the export selects the
            // failure message, and any other value selects success.
            MessageBox.Show(excelHelper.DataTableToExcel(DataTableTransform.ToDataTableWithTitle(EntryPoint.vmDeviceIniFile.IniData, _headerDict), "sheet1", true) == -1 ? App.Current.Resources["msg_winDeviceIniEdit_SaveFail"].ToString() : App.Current.Resources["msg_winDeviceIniEdit_SaveOK"].ToString());
            excelHelper.Dispose();
            excelHelper = null;
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Shows the second parameter panel; BtnHideSelectParam_Click hides it again.
            if (gridSelectParam.Visibility != System.Windows.Visibility.Visible)
            {
                gridSelectParam.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void BtnSaveToIni_Click(object sender, RoutedEventArgs e)
        {
            // All checks, the file dialog and the writing happen in OutputFile.
            OutputFile();
        }

        private void BtnLvCreate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The count must be a whole number of at least 1. Each failing check throws
                // InputException, which the catch below turns into a message, and the rows stay
                // unchanged.
                string strCount = txCountInit.Text;
                int nCount = -1;

                if (string.IsNullOrWhiteSpace(strCount))
                {
                    throw new InputException(App.Current.Resources["msg_winDeviceIniEdit_Count_Empty"].ToString());
                }

                if (!int.TryParse(strCount, out nCount))
                {
                    throw new InputException(App.Current.Resources["msg_winDeviceIniEdit_Count_Parse"].ToString());
                }

                if (nCount < 1)
                {
                    throw new InputException(App.Current.Resources["msg_winDeviceIniEdit_Count_Parse"].ToString());
                }

                // The old rows are discarded, so a new table always replaces the current one.
                if (EntryPoint.vmDeviceIniFile.IniData != null)
                {
                    EntryPoint.vmDeviceIniFile.IniData.Clear();
                }
                else
                {
                    EntryPoint.vmDeviceIniFile.IniData = new System.Collections.ObjectModel.ObservableCollection<DeviceIniItem>();
                }

                for (int i = 0; i < nCount; i++)
                {
                    // itemIndex is Count + 1 read before the add, so a count of 3 gives rows 1, 2
                    // and 3. Because the list was cleared first, IniData[i] below is the row just
                    // added.
                    EntryPoint.vmDeviceIniFile.IniData.Add(new DeviceIniItem()
                    {
                        itemIndex = EntryPoint.vmDeviceIniFile.IniData.Count + 1,
                        code = string.Empty,
                        specification_Show = string.Empty,
                        name_Show = string.Empty,
                        type_Show = string.Empty,
                        lower = string.Empty,
                        upper = string.Empty,
                        tare = string.Empty,
                        pieceWeight = string.Empty
                    });

                    EntryPoint.vmDeviceIniFile.IniData[i].itemTitle_Show = (EntryPoint.vmDeviceIniFile.ContentType == 0 ? titShowCustomer : titShowProduct) + EntryPoint.vmDeviceIniFile.IniData[i].itemIndex.ToString();
                }

                // The panel closes only when every check passed; after a failed check it stays
                // open so the count can be corrected.
                this.gridNewParam.Visibility = System.Windows.Visibility.Hidden;

            }
            catch (InputException ex)
            {
                // The message starts with the button caption and the localized error heading,
                // whose template receives a newline.
                MessageBox.Show(btnLvCreate.Content?.ToString() + string.Format(App.Current.Resources["msg_winDeviceIniEdit_CheckErrHead"].ToString(), Environment.NewLine) + ex.Message);
            }
            catch (Exception)
            {
            }
        }

        private void BtnHideNewParam_Click(object sender, RoutedEventArgs e)
        {
            this.gridNewParam.Visibility = System.Windows.Visibility.Hidden;
        }

        private void BtnRemoveLastItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EntryPoint.vmDeviceIniFile.IniData == null)
                {
                    return;
                }

                if (EntryPoint.vmDeviceIniFile.IniData.Count > 0)
                {
                    // Only the last row goes, and the remaining rows keep their numbers. With rows
                    // 1 to 5, removing one and then adding one gives index 5 again, because a new
                    // row takes the highest index plus one.
                    EntryPoint.vmDeviceIniFile.IniData.RemoveAt(EntryPoint.vmDeviceIniFile.IniData.Count - 1);
                }
            }
            catch (Exception)
            {
            }
        }

        private void BtnAddItem_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (EntryPoint.vmDeviceIniFile.IniData == null)
                {
                    // With no list yet, a fresh collection is created, holding one row with index
                    // 1.
                    EntryPoint.vmDeviceIniFile.IniData = new System.Collections.ObjectModel.ObservableCollection<DeviceIniItem>() { new DeviceIniItem() { itemIndex = 1 } };
                }
                else
                {
                    // The new row is numbered one past the highest index, since a loaded sheet may
                    // leave gaps such as 1, 2, 5.
                    EntryPoint.vmDeviceIniFile.IniData.Add(new DeviceIniItem() { itemIndex = EntryPoint.vmDeviceIniFile.IniData.Count == 0 ? 1 : EntryPoint.vmDeviceIniFile.IniData.Max(o => o.itemIndex) + 1 });
                }
                // In both branches the new row is the last one, so its display title is built from
                // its index and the prefix of the current layout.
                EntryPoint.vmDeviceIniFile.IniData[EntryPoint.vmDeviceIniFile.IniData.Count - 1].itemTitle_Show = (EntryPoint.vmDeviceIniFile.ContentType == 0 ? titShowCustomer : titShowProduct) + EntryPoint.vmDeviceIniFile.IniData[EntryPoint.vmDeviceIniFile.IniData.Count - 1].itemIndex.ToString();
            }
            catch (Exception)
            {
            }
        }

        private void BtnHideSelectParam_Click(object sender, RoutedEventArgs e)
        {
            this.gridSelectParam.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// Checks the rows before an ini export and reports only the first problem found; true
        /// means every row passed.
        /// </summary>
        private bool CheckInput()
        {
            try
            {
                // Maps each code already seen to the title of the row that first used it, so a
                // duplicate message can name both rows.
                Dictionary<string, string> dictCode = new Dictionary<string, string>();

                if (EntryPoint.vmDeviceIniFile.ContentType == 0)
                {
                    //顾客秤的输入检测
                    foreach (DeviceIniItem info in EntryPoint.vmDeviceIniFile.IniData)
                    {
                        // Customer rows need a code and a name; duplicate codes are not checked in
                        // this layout.
                        if (string.IsNullOrWhiteSpace(info.code))
                        {
                            throw new InputException(GetEmptyNotify(titShowCustomer + info.itemIndex.ToString(), EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode));
                        }

                        if (string.IsNullOrWhiteSpace(info.name_Output))
                        {
                            throw new InputException(GetEmptyNotify(titShowCustomer + info.itemIndex.ToString(), EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniName));
                        }
                    }
                }
                else
                {
                    //产品秤输入检测
                    foreach (DeviceIniItem info in EntryPoint.vmDeviceIniFile.IniData)
                    {
                        if (string.IsNullOrWhiteSpace(info.code))
                        {
                            throw new InputException(GetEmptyNotify(titShowProduct + info.itemIndex.ToString(), EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode));
                        }

                        // Codes are compared exactly. If rows 1 and 3 both have code A01, the
                        // check fails on row 3 and names row 1 as the first one; A01 and a01 count
                        // as different codes.
                        if (dictCode.ContainsKey(info.code))
                        {
                            throw new InputException(GetCodeExistNotify(dictCode[info.code], titShowProduct + info.itemIndex.ToString(), EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode));
                        }
                        else
                        {
                            dictCode.Add(info.code, titShowProduct + info.itemIndex.ToString());
                        }

                        // The name is checked after the code checks, so a row with both problems
                        // reports the code problem.
                        if (string.IsNullOrWhiteSpace(info.name_Output))
                        {
                            throw new InputException(GetEmptyNotify(titShowProduct + info.itemIndex.ToString(), EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniName));
                        }
                    }
                }

                dictCode.Clear(); dictCode = null;

                return true;
            }
            catch (InputException ex)
            {
                // Shows the save button caption and the error heading before the message text.
                MessageBox.Show(btnSaveToIni.Content.ToString() + string.Format(App.Current.Resources["msg_winDeviceIniEdit_CheckErrHead"].ToString(), Environment.NewLine) + ex.Message);
                return false;
            }
            catch (Exception)
            {
                // Any other exception also gives false, but without a message.
                return false;
            }
        }

        private void OutputFile()
        {
            try
            {
                // With nothing to export, the method returns without opening a dialog or showing a
                // message.
                if (EntryPoint.vmDeviceIniFile.IniData == null)
                {
                    return;
                }
                else if (EntryPoint.vmDeviceIniFile.IniData.Count < 1)
                {
                    return;
                }

                // CheckInput has already shown its own message on failure, so returning is enough
                // here.
                if (!CheckInput())
                {
                    return;
                }

                // The dialog proposes the fixed file name of the current layout.
                string fileName = EntryPoint.vmDeviceIniFile.ContentType == 0 ? iniFileNameCustomer : iniFileNameProduct;
                string filePath = string.Empty;
                SaveFileDialog saveDlg = new SaveFileDialog();
                saveDlg.InitialDirectory = Environment.CurrentDirectory;
                saveDlg.RestoreDirectory = true;
                saveDlg.Filter = "仪表配置文件|*.ini";
                saveDlg.FileName = fileName;
                saveDlg.DefaultExt = "ini";
                if (saveDlg.ShowDialog() == true)
                {
                    filePath = saveDlg.FileName;
                }
                if (string.IsNullOrWhiteSpace(filePath)) { return; }

                var info = new FileInfo(filePath);
                // Any other chosen name is replaced by the fixed one in the same folder: in
                // product layout, choosing my.ini in a folder writes A31config.ini to that folder.
                if (info.Name != fileName)
                {
                    filePath = info.DirectoryName + @"\" + fileName;
                }
                iniFileHelper.SetPath(filePath);

                // Deleting first means the written file starts empty and holds only the sections
                // written below.
                if (File.Exists(iniFileHelper.GetPath()))
                {
                    File.Delete(iniFileHelper.GetPath());
                }

                // Customer files get General/currentCustomerNumIndex set to 0 and then one section
                // per row; product files get only the row sections.
                if (EntryPoint.vmDeviceIniFile.ContentType == 0)
                {
                    //顾客秤
                    iniFileHelper.IniWritevalue(sectionIndex, keyGeneralCustomer, "0");


                    foreach (DeviceIniItem item in EntryPoint.vmDeviceIniFile.IniData)
                    {
                        iniFileHelper.IniWritevalue(titleCustomer + item.itemIndex.ToString(), keyCode, item.code);
                        iniFileHelper.IniWritevalue(titleCustomer + item.itemIndex.ToString(), keyName, item.name_Output);
                    }
                }
                else
                {
                    //产品秤
                    foreach (DeviceIniItem item in EntryPoint.vmDeviceIniFile.IniData)
                    {
                        // Section names use each row's own itemIndex, so gaps such as 1, 2, 5 are
                        // written as they are, while a later ini load counts only the unbroken run
                        // from 1.
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keyCode, item.code);
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keyName, item.name_Output);
                        // Blank lower, upper, tare and piece weight values are written as 0; type
                        // and specification are written as they are.
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keyLower, string.IsNullOrWhiteSpace(item.lower) ? "0" : item.lower);
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keyUpper, string.IsNullOrWhiteSpace(item.upper) ? "0" : item.upper);
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keyTare, string.IsNullOrWhiteSpace(item.tare) ? "0" : item.tare);
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keyPieceWeight, string.IsNullOrWhiteSpace(item.pieceWeight) ? "0" : item.pieceWeight);
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keyType, item.type_Output);
                        iniFileHelper.IniWritevalue(titleProduct + item.itemIndex.ToString(), keySpecification, item.specification_Output);
                    }
                }

                // The message template takes a newline as its argument, and the final file path is
                // appended after it.
                MessageBox.Show(string.Format(App.Current.Resources["msg_winDeviceIniEdit_ExportOK"].ToString(), Environment.NewLine) + iniFileHelper.GetPath());
            }
            catch (Exception ex)
            {
                // Any failure while writing, including the delete of the old file, shows the
                // failure text followed by the exception message.
                MessageBox.Show(App.Current.Resources["msg_winDeviceIniEdit_SaveFail"].ToString() + Environment.NewLine + ex.Message);
            }
        }


        private string GetEmptyNotify(string Section, string Key)
        {
            // Fills the localized empty-value template with the row title and the column header of
            // the missing value.
            return string.Format(App.Current.Resources["msg_winDeviceIniEdit_NotifyValueEmpty"].ToString(), Section, Key);
        }

        private string GetCodeNotify(string Section, string Key)
        {
            return string.Format(App.Current.Resources["msg_winDeviceIniEdit_NotifyCode"].ToString(), Section, Key);
        }

        private string GetPriceNotify(string Section, string Key)
        {
            return string.Format(App.Current.Resources["msg_winDeviceIniEdit_NotifyPrice"].ToString(), Section, Key);
        }
        private string GetCodeExistNotify(string Section1, string Section2, string Key)
        {
            // Section1 is the row that first used the code and Section2 the row that repeats it,
            // in the order CheckInput passes them.
            return string.Format(App.Current.Resources["msg_winDeviceIniEdit_NotifyCodeExist"].ToString(), Section1, Section2, Key);
        }
        private string GetNameExistNotify(string Section1, string Section2, string Key)
        {
            return string.Format(App.Current.Resources["msg_winDeviceIniEdit_NotifyCodeExist"].ToString(), Section1, Section2, Key);
        }

        ///<summary>
        ///更新表头
        ///</summary>
        private void UpdateHeader()
        {
            if (EntryPoint.vmDeviceIniFile.HeaderSetting == null)
            {
                return;
            }

            // Cleared first because Dictionary.Add throws on a key that is already present, which
            // every rebuild would otherwise hit.
            _headerDict.Clear();
            EntryPoint.vmDeviceIniFile.HeaderSetting.Header_ID = App.Current.Resources["Header_ID"].ToString();
            // Keys are DeviceIniItem property names and values are the localized header texts;
            // customer layout adds only index, code and name, while product layout adds all nine
            // columns.
            _headerDict.Add("itemIndex", EntryPoint.vmDeviceIniFile.HeaderSetting.Header_ID);

            // In customer layout, the product-only headers in HeaderSetting keep whatever values
            // they had before.
            if (EntryPoint.vmDeviceIniFile.ContentType == 0)
            {
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode = App.Current.Resources["Header_Ini_CodeCustomer"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniName = App.Current.Resources["Header_Ini_NameCustomer"].ToString();

                _headerDict.Add(keyCode, EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode);
                _headerDict.Add("name_Show", EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniName);
            }
            else
            {
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode = App.Current.Resources["Header_Ini_CodeProduct"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniName = App.Current.Resources["Header_Ini_NameProduct"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniLower = App.Current.Resources["Header_Ini_LowerProduct"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniUpper = App.Current.Resources["Header_Ini_UpperProduct"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniPieceWeight = App.Current.Resources["Header_Ini_PieceWeightProduct"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniSpecification = App.Current.Resources["Header_Ini_SpecificationProduct"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniTare = App.Current.Resources["Header_Ini_TareProduct"].ToString();
                EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniType = App.Current.Resources["Header_Ini_TypeProduct"].ToString();

                _headerDict.Add(keyCode, EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode);
                _headerDict.Add("name_Show", EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniName);
                _headerDict.Add(keyLower, EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniLower);
                _headerDict.Add(keyUpper, EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniUpper);
                _headerDict.Add(keyTare, EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniTare);
                _headerDict.Add("type_Show", EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniType);
                _headerDict.Add(keyPieceWeight, EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniPieceWeight);
                _headerDict.Add("specification_Show", EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniSpecification);
            }
        }

        private void LvIniData_Sorting(object sender, DataGridSortingEventArgs e)
        {
            // The column is matched by its header text, so this depends on UpdateHeader having set
            // Header_IniCode to the text the grid shows; other columns keep the DataGrid's default
            // sort.
            if (e.Column.Header.ToString() == EntryPoint.vmDeviceIniFile.HeaderSetting.Header_IniCode)
            {
                var item = e.Column;
                IComparer customComparer = null;
                // Handled stops the built-in sort, so only the custom comparer orders the rows.
                e.Handled = true;
                // Toggles the direction: an unsorted or descending column becomes ascending, and
                // an ascending one becomes descending.
                item.SortDirection = (item.SortDirection != ListSortDirection.Ascending) ? ListSortDirection.Ascending : ListSortDirection.Descending;
                // The default view of an ObservableCollection is a ListCollectionView, whose
                // CustomSort then takes the comparer built for the new direction.
                var view = (ListCollectionView)System.Windows.Data.CollectionViewSource.GetDefaultView(EntryPoint.vmDeviceIniFile.IniData);
                customComparer = new DeviceIniItem_CodeSort(item.SortDirection.Value);
                view.CustomSort = customComparer;
            }
        }

    }
}
