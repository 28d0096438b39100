/*
 * Uploads a chosen firmware file to the server in Base64 chunks on a background worker thread,
 * then sends a finish request and reports each step in the page's log list. Choosing a file
 * through ChooseCMD fills FilePath, FileName and FileExt on the shared view model in EntryPoint,
 * and the upload button reads those same values. Every log entry and overlay change from the
 * worker goes through Dispatcher.Invoke, because the log collection and controls belong to the UI
 * thread.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using CommonUtility;
using Entity;
using ProjectBalance31.ViewModels;
using Yaohua.MUI.Windows.Controls;

namespace ProjectBalance31.Views
{
    /// <summary>
    /// Page_FirewareUpdate.xaml 的交互逻辑
    /// </summary>
    public partial class Page_FirewareUpdate : UserControl
    {
        /// <summary>
        /// Chunk size in bytes: 524288 = 512 × 1024, so each package except the last is exactly 512
        /// KiB.
        /// </summary>
        private int _packageMaxSize = 524288;

        public Page_FirewareUpdate()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // A new view model is built on every Loaded event, so returning to the page resets the
            // path, the file name and the log.
            EntryPoint.vmFirewareUpdate = new Page_FirewareUpdateViewModel();
            EntryPoint.vmFirewareUpdate.FilePath = string.Empty;
            EntryPoint.vmFirewareUpdate.FileExt = string.Empty;
            EntryPoint.vmFirewareUpdate.FileName = string.Empty;
            EntryPoint.vmFirewareUpdate.HRID = "A31";
            EntryPoint.vmFirewareUpdate.LogCollection = new ObservableCollection<LogEntity>();
            // CanChoose always returns true, so the choose command is never disabled.
            EntryPoint.vmFirewareUpdate.ChooseCMD = new RelayCommand(DoChoose, CanChoose);
            this.DataContext = EntryPoint.vmFirewareUpdate;
        }

        private void BtnDoUploadFile_Click(object sender, RoutedEventArgs e)
        {
            // The permission check comes before the path check, so a user without rights sees only
            // the permission message.
            if (!EntryPoint.user_permission.Enable_UploadFwFile)
            {
                 MessageBox.Show(Application.Current.Resources["msgNoPermissionsCanDo"].ToString());
                return;
            }
            if (string.IsNullOrWhiteSpace(EntryPoint.vmFirewareUpdate.FilePath))
            {
                 MessageBox.Show(Application.Current.Resources["msg_FwUpload_EmptyPath"].ToString());
                return;
            }

            // The upload runs on its own thread so the blocking server calls do not freeze the UI;
            // every UI update inside it is marshalled back to the UI thread.
            Thread thread = new Thread(new ThreadStart(() =>
            {
                int packageCount = 0;
                byte[] fileArray;
                try
                {
                    fileArray = File.ReadAllBytes(EntryPoint.vmFirewareUpdate.FilePath);
                }
                catch (Exception ex)
                {
                    // A file that was moved, deleted or locked since it was chosen ends the upload
                    // with a log line, and the overlay is hidden.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        EntryPoint.vmFirewareUpdate.LogCollection.Add(new LogEntity { Dt = DateTime.Now, Log = Application.Current.Resources["msg_FwUpload_FileUploadFail"].ToString() + " " + ex.Message });
                        this.uiWaitingRing.IsActive = false;
                        this.uiWaitingGrid.Visibility = System.Windows.Visibility.Collapsed;
                    }));
                    return;
                }
                // The MD5 is taken over the whole file and sent with every chunk, not computed per
                // chunk.
                string fileMD5 = EnDecrypt.EncryptMD5(fileArray);
                int fileLength = fileArray.Length;
                bool isFrst = true;
                // Millisecond timestamp, for example 20240101120000123, used as the server-side
                // document name for every chunk and again in the finish request.
                string path = DateTime.Now.ToString("yyyyMMddHHmmssfff");

                // The loop uses <= so it always runs at least once. An empty file sends one
                // zero-length package. A file of exactly 1048576 bytes sends packages 0 and 1 of
                // 512 KiB each, then package 2 with 0 bytes.
                while (packageCount * _packageMaxSize <= fileLength)
                {
                    try
                    {
                        byte[] curPackageArray = null;
                        // A full chunk is taken only while a whole 512 KiB still fits before the
                        // end of the file; otherwise the remainder is copied. For example, with
                        // 600000 bytes, package 1 holds 600000 − 524288 = 75712 bytes.
                        if (packageCount * _packageMaxSize + _packageMaxSize <= fileLength)
                        {
                            curPackageArray = new byte[_packageMaxSize];
                            Array.Copy(fileArray, packageCount * _packageMaxSize, curPackageArray, 0,
                                _packageMaxSize);
                        }
                        else
                        {
                            curPackageArray = new byte[fileLength - packageCount * _packageMaxSize];
                            Array.Copy(fileArray, packageCount * _packageMaxSize, curPackageArray, 0,
                                curPackageArray.Length);
                        }

                        string script = EnDecrypt.EncryptBase64(curPackageArray);
                        // StartPosition stays 0 for every chunk, and only IsFirst tells the server
                        // that this is the opening package.
                        RespnsBase<object> res = EntryPoint.serverHelper.PostDoFileUpload(new FileUpload
                        {
                            IsFirst = isFrst,
                            LocalFile = "string",
                            StartPosition = 0,
                            Blocks = script,
                            RID = string.Empty,
                            DocName = EntryPoint.vmFirewareUpdate.FileName,
                            DocExt = EntryPoint.vmFirewareUpdate.FileExt,
                            DocPath = path,
                            DocLength = fileLength,
                            FirstWrite = string.Empty,
                            LastWrite = string.Empty,
                            FromBill = "S20.Bas.Entity.SyncLocalExtend",
                            FromHRID = EntryPoint.vmFirewareUpdate.HRID,
                            FromDRID = string.Empty,
                            MD5Code = fileMD5,
                            Remark = "test1"
                        }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "SERVER_SECRET_PLACEHOLDER");
                        // Dispatcher.Invoke is synchronous, so the lambda reads packageCount
                        // before the increment below, and the logged number matches the package
                        // just sent.
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            EntryPoint.vmFirewareUpdate.LogCollection.Add(
                                new LogEntity
                                {
                                    Dt = System.DateTime.Now,
                                    Log = res != null && res.Success ? string.Format(Application.Current.Resources["msg_FwUpload_PackageUploadOK"].ToString(), packageCount) : string.Format(Application.Current.Resources["msg_FwUpload_PackageUploadFail"].ToString(), packageCount)
                                });
                            this.lvLog.ScrollIntoView(
                                EntryPoint.vmFirewareUpdate.LogCollection[EntryPoint.vmFirewareUpdate.LogCollection.Count -
                                                                           1]);
                        }));
                    }
                    catch (Exception ex)
                    {
                        this.Dispatcher.Invoke(new Action(() =>
                        {
                            EntryPoint.vmFirewareUpdate.LogCollection.Add(
                                new LogEntity
                                {
                                    Dt = System.DateTime.Now,
                                    Log = Application.Current.Resources["msg_FwUpload_PackageUploadFailWithExMsg"].ToString() + ex.Message
                                });
                            this.lvLog.ScrollIntoView(
                                EntryPoint.vmFirewareUpdate.LogCollection[EntryPoint.vmFirewareUpdate.LogCollection.Count -
                                                                           1]);
                        }));
                        Logger.WriteSysErr("Page_FirewareUpdate.BtnDoUploadFile_Click：" + ex.Message);
                    }

                    // Cleared after the first pass, so only package 0 is flagged as first.
                    isFrst = false;
                    packageCount++;
                }

                // The loop has always run at least once by now, so IsFirst is false here. Blocks
                // and MD5Code are empty because this call only closes the upload.
                RespnsBase<FileUploadRes> resLast = EntryPoint.serverHelper.PostFileUploadFinish(new FileUpload
                {
                    IsFirst = isFrst,
                    LocalFile = "string",
                    StartPosition = 0,
                    Blocks = string.Empty,
                    RID = string.Empty,
                    DocName = EntryPoint.vmFirewareUpdate.FileName,
                    DocExt = EntryPoint.vmFirewareUpdate.FileExt,
                    DocPath = @"_Upload\S20.Bas.Entity.SyncLocalExtend\" + EntryPoint.vmFirewareUpdate.HRID + @"\" +
                              (string.IsNullOrWhiteSpace(EntryPoint.vmFirewareUpdate.FileExt)
                                  ? path
                                  : path + "." + EntryPoint.vmFirewareUpdate.FileExt),
                    DocLength = fileLength,
                    FirstWrite = string.Empty,
                    LastWrite = string.Empty,
                    FromBill = "S20.Bas.Entity.SyncLocalExtend",
                    FromHRID = EntryPoint.vmFirewareUpdate.HRID,
                    FromDRID = string.Empty,
                    MD5Code = string.Empty,
                    Remark = "test1"
                }, EntryPoint.AppSetting.FullServerUrl, EntryPoint.AppSetting.Server_TimeOutSecond, "SERVER_SECRET_PLACEHOLDER");
                this.Dispatcher.Invoke(new Action(() =>
                {
                    EntryPoint.vmFirewareUpdate.LogCollection.Add(
                        new LogEntity
                        {
                            Dt = System.DateTime.Now,
                            Log = resLast != null && resLast.Success && resLast.Data != null && !string.IsNullOrWhiteSpace(resLast.Data.RID) ? Application.Current.Resources["msg_FwUpload_FileUploadOK"].ToString() : Application.Current.Resources["msg_FwUpload_FileUploadFail"].ToString()
                        });
                    this.lvLog.ScrollIntoView(
                        EntryPoint.vmFirewareUpdate.LogCollection[EntryPoint.vmFirewareUpdate.LogCollection.Count - 1]);

                    // The closing entry is written whether the finish request succeeded or not.
                    EntryPoint.vmFirewareUpdate.LogCollection.Add(
                        new LogEntity
                        {
                            Dt = System.DateTime.Now,
                            Log = Application.Current.Resources["msg_FwUpload_WorkOver"].ToString()
                        });
                    this.lvLog.ScrollIntoView(
                        EntryPoint.vmFirewareUpdate.LogCollection[EntryPoint.vmFirewareUpdate.LogCollection.Count - 1]);
                }));
                // The overlay is hidden only after all chunks and the finish call have been
                // processed, including when a chunk failed.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.uiWaitingRing.IsActive = false;
                    this.uiWaitingGrid.Visibility = System.Windows.Visibility.Collapsed;
                }));
            }));
            // As a background thread, the upload does not keep the process alive if the
            // application exits mid-transfer.
            thread.IsBackground = true;
            thread.Start();
            // These lines run on the UI thread right after Start, while the worker is already
            // reading the file.
            this.uiWaitingGrid.Visibility = System.Windows.Visibility.Visible;
            this.uiWaitingRing.IsActive = true;
            EntryPoint.vmFirewareUpdate.LogCollection.Clear();
        }

        #region 选择文件

        private bool CanChoose(object obj)
        {
            return true;
        }

        public void DoChoose(object obj)
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.InitialDirectory = System.Environment.CurrentDirectory;
            if (openFileDialog.ShowDialog() == true)
            {
                EntryPoint.vmFirewareUpdate.FilePath = openFileDialog.FileName;
                EntryPoint.vmFirewareUpdate.FileName = openFileDialog.SafeFileName;
                // The extension is whatever follows the last dot. fw.v2.bin gives bin, a name with
                // no dot gives an empty extension, and a name ending in a dot gives an empty
                // substring.
                var i = EntryPoint.vmFirewareUpdate.FileName.LastIndexOf(@".");
                if (i == -1)
                {
                    EntryPoint.vmFirewareUpdate.FileExt = string.Empty;
                    return;
                }
                // The length argument Length − i − 1 takes every character after the dot, so for
                // fw.bin (i = 2, Length 6) it takes 3 characters, bin.
                EntryPoint.vmFirewareUpdate.FileExt = EntryPoint.vmFirewareUpdate.FileName.Substring(i + 1,
                    EntryPoint.vmFirewareUpdate.FileName.Length - i - 1);
            }
        }

        #endregion
    }
}
