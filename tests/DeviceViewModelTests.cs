/*
 * Checks the suggestion lists that the device-setting, device-monitor and cash-device view models
 * build as their text property changes, and the helper that keeps a list of keys in step with a
 * checkbox. Each test first seeds the static state on EntryPoint that the view model reads its
 * candidates from. It then sets the text property step by step and asserts the list after each
 * step, so the order of assignments is part of what is tested.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Entity;
using ProjectBalance31.ViewModels;
using Xunit;

namespace ProjectBalance31.Tests
{
    public class DeviceViewModelTests
    {
        [Fact]
        public void DeviceSettingSuggestsExactPartialAndUnknownDevices()
        {
            // The setting view model takes its candidates from EntryPoint.vmRoot.DeviceInfoLst, so
            // the root has to be replaced before the view model is created or read.
            EntryPoint.vmRoot = new WinMainViewModel { DeviceInfoLst = new List<string> { "A1", "A2", "B1", "B12" } };
            var vm = new Page_DeviceSettingViewModel();
            vm.StrDeviceInfo = "A1"; // an exact name before any list was built
            Assert.Equal(new[] { "A1" }, vm.ShowAllDeviceInfosAvailable);
            vm.StrDeviceInfo = string.Empty;
            Assert.Equal(new[] { "A1", "A2", "B1", "B12" }, vm.ShowAllDeviceInfosAvailable);
            // Matching ignores case: "a" keeps A1 and A2 and drops B1 and B12.
            vm.StrDeviceInfo = "a";
            Assert.Equal(new[] { "A1", "A2" }, vm.ShowAllDeviceInfosAvailable);
            vm.StrDeviceInfo = "A1";
            Assert.Equal(new[] { "A1" }, vm.ShowAllDeviceInfosAvailable);
            vm.StrDeviceInfo = "B1";
            // After the exact name B1 the list holds only B1, yet typing B12 must still find B12
            // instead of filtering inside that shortened list.
            vm.StrDeviceInfo = "B12"; // one exact name extended to another
            Assert.Equal(new[] { "B12" }, vm.ShowAllDeviceInfosAvailable);
            // A name that matches nothing leaves the list empty rather than falling back to every
            // name.
            vm.StrDeviceInfo = "C9";
            Assert.Empty(vm.ShowAllDeviceInfosAvailable);
        }

        [Fact]
        public void DeviceMonitorSuggestsOnlyShownDevices()
        {
            // The monitor view model reads its candidates from its own DeviceCollection, and only
            // from entries whose Show is true, so B1 is never offered.
            EntryPoint.vmDeviceMonitor = new Page_DeviceMonitorViewModel
            {
                DeviceCollection = new ObservableCollection<DeviceItemShow>
                {
                    new DeviceItemShow { Device_Info = "A1", Show = true },
                    new DeviceItemShow { Device_Info = "A2", Show = true },
                    new DeviceItemShow { Device_Info = "B1", Show = false },
                    new DeviceItemShow { Device_Info = "A21", Show = true },
                }
            };
            var vm = EntryPoint.vmDeviceMonitor;
            vm.StrDeviceInfo = "A1"; // an exact name before any list was built
            Assert.Equal(new[] { "A1" }, vm.ShowAllDeviceInfosAvailable);
            vm.StrDeviceInfo = "A2";
            vm.StrDeviceInfo = "A21"; // one exact name extended to another
            Assert.Equal(new[] { "A21" }, vm.ShowAllDeviceInfosAvailable);
            vm.StrDeviceInfo = string.Empty;
            Assert.Equal(new[] { "A1", "A2", "A21" }, vm.ShowAllDeviceInfosAvailable);
            vm.StrDeviceInfo = "a";
            // A21 also matches "a", so all three shown names remain.
            Assert.Equal(new[] { "A1", "A2", "A21" }, vm.ShowAllDeviceInfosAvailable);
            vm.StrDeviceInfo = "A2";
            Assert.Equal(new[] { "A2" }, vm.ShowAllDeviceInfosAvailable);
            // B1 exists in the collection but is hidden, so the list is empty.
            vm.StrDeviceInfo = "B1";
            Assert.Empty(vm.ShowAllDeviceInfosAvailable);
        }

        [Fact]
        public void CashDeviceSuggestsPayAccounts()
        {
            // Pay account suggestions come from vmRoot.PayAccountIDLst and match without regard to
            // case, as "ab" finds both AB accounts.
            EntryPoint.vmRoot = new WinMainViewModel { PayAccountIDLst = new List<string> { "AB12", "AB123", "CD56" } };
            var vm = new WinCashDeviceViewModel();
            vm.PayAccountID = "ab";
            Assert.Equal(new[] { "AB12", "AB123" }, vm.ShowAllPayAccountIDsAvailable);
            // CanShowPayAccountIDForSelected follows whether any account matched: true here, false
            // after X9 below.
            Assert.True(vm.CanShowPayAccountIDForSelected);
            vm.PayAccountID = "AB12";
            Assert.Equal(new[] { "AB12" }, vm.ShowAllPayAccountIDsAvailable);
            vm.PayAccountID = "AB123"; // one exact account extended to another
            Assert.Equal(new[] { "AB123" }, vm.ShowAllPayAccountIDsAvailable);
            vm.PayAccountID = "X9";
            Assert.Empty(vm.ShowAllPayAccountIDsAvailable);
            Assert.False(vm.CanShowPayAccountIDForSelected);
        }

        [Fact]
        public void ChangeListAddsAKeyOnceAndRemovesIt()
        {
            // called by reflection: the CheckBox here is the test-only WpfShim type (see tests/WpfShim)
            var update = typeof(EntryPoint).GetMethod("UpdateChangeList");
            var list = new List<string>();
            var check = new CheckBox { IsChecked = true };
            update.Invoke(null, new object[] { check, "Unit", list });
            // A second call with the box still checked does not add the key again.
            update.Invoke(null, new object[] { check, "Unit", list });
            Assert.Equal(new[] { "Unit" }, list);
            // A null IsChecked is treated like unchecked and removes the key.
            check.IsChecked = null;
            update.Invoke(null, new object[] { check, "Unit", list });
            Assert.Empty(list);
        }
    }
}
